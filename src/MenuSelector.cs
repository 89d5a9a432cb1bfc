/*
 * Drives a menu cursor: W/S or the arrow keys step currentSelection through pos, moving this
 * object there and regrowing its x scale from 0, and Space or Return fires the Delegator actions
 * of the matching entry in selections. Input is ignored until the object's own Delegator actions
 * set alive. pos, maxScale and selections are read at the same index, so they need matching order
 * and length.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuSelector : MonoBehaviour {
	public List<Vector3> pos = new List<Vector3>();
	private float timer;
	public float speed = 5;
	public List<float> maxScale = new List<float>();
	int currentSelection = 0;
	public bool alive;
	public List<GameObject> selections = new List<GameObject>();
	public GameObject sounds;

	// Use this for initialization
	void Start () {
		transform.position = pos[0];
		GetComponent<Delegator>().actions += ComeAround;
	}

		// Update is called once per frame
	void Update () {
		if (alive) {
	   MovementManager ();
	   if (timer < 1) {
		  timer += speed*Time.deltaTime*0.1f;
		  // Lerping from the current scale toward the target with a rising timer eases in; with
		  // speed 5, timer reaches 1 after two seconds.
		  transform.localScale = Vector3.Lerp (transform.localScale, new Vector3 (maxScale[currentSelection], transform.localScale.y, 1), timer);
	   }
	   Selector ();
	}
  }
	
	void ComeAround () {
		alive=true;
	}
	
	void Selector () {
		if (Input.GetKeyDown (KeyCode.Space) || Input.GetKeyDown (KeyCode.Return)) {
	   selections[currentSelection].GetComponent<Delegator>().actions();
	}
  }
	
	void MovementManager () {
		if (Input.GetKeyDown (KeyCode.W) || Input.GetKeyDown (KeyCode.UpArrow)) {
		   currentSelection--;
		   if (currentSelection < 0) {
			  currentSelection = pos.Count-1;
		   }
		   timer = 0; transform.position = pos[currentSelection];
		   transform.localScale = new Vector3 (0, transform.localScale.y, 1);
			if (sounds != null) {
			Instantiate(sounds, Camera.main.transform.position, Quaternion.identity);
			}
		}
		else if (Input.GetKeyDown (KeyCode.S) || Input.GetKeyDown (KeyCode.DownArrow)) {
		   currentSelection++;
		   if (currentSelection == pos.Count) {
			  currentSelection =0;
		   }
		   timer = 0; transform.position = pos[currentSelection];
		   transform.localScale = new Vector3 (0, transform.localScale.y, 1);
			if (sounds != null) {
			Instantiate(sounds, Camera.main.transform.position, Quaternion.identity);
			}
		}
	}
}
