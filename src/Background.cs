/*
 * Tints this sprite from white to altColor once the End-tagged WURMHOLE has alt set and hitBy at
 * least 1; timer only grows, so the blend plays once.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	
	public Color altColor;
	private float timer;

	// Use this for initialization
	void Start () {
		

	
	}

	// Update is called once per frame
	void Update () {
		if (GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().alt && GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().hitBy>=1 && timer<1) {
			timer += GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().changeSpeed*Time.deltaTime*0.1f;
			GetComponent<SpriteRenderer>().color = Color.Lerp(Color.white, altColor, timer);
		}
	}
}
