/*
 * Fades the main camera background from white to black once the End-tagged WURMHOLE has alt set
 * and hitBy at least 1, advancing by changeSpeed and stopping at timer 1.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
	private float timer;

	// Use this for initialization
	void Start () {
		

	
	}

	// Update is called once per frame
	void Update () {
		if (GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().alt && GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().hitBy>=1 && timer<1) {
			timer += GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().changeSpeed*Time.deltaTime*0.1f;
			Camera.main.backgroundColor = Color.Lerp(Color.white, Color.black, timer);
		}
	}
}
