/*
 * Decides when a cell has been enclosed by stopped lines. While alive, each frame it casts rays
 * up, down, right and left, keeps the nearest stopped Player or RedLine Line hit in each
 * direction, and counts how many of those lines list one of the other three as attached. When that
 * count meets a threshold that drops with each immovable line, it decrements amountLeft on the
 * End-tagged WURMHOLE and stops checking, then fades its sprite from black to stopColor. Along the
 * way it tells the four Filler objects in sides which walls border them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Surround : MonoBehaviour {
	public bool alive=true; private bool checking;
	/// <summary>
	/// top, bottom, left and right persist between frames, so each holds the nearest stopped line
	/// found in that direction so far.
	/// </summary>
	public GameObject filler; private GameObject top, bottom, left, right;
	public List<GameObject> sides = new List<GameObject>();
	private int amount;
	public Color stopColor; public float fadeSpeed; private float timer2;
	public GameObject sounds;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (alive) {
			SurroundChecker();
		}
		else if (timer2<1) {
			timer2 += fadeSpeed*Time.deltaTime*0.1f;
			// After completion, timer2 rises by fadeSpeed tenths per second until the sprite
			// reaches stopColor.
			GetComponent<SpriteRenderer>().color = Color.Lerp (Color.black, stopColor, timer2);
		}
	}

	void SurroundChecker () {
		// checking starts each pass true and is cleared if any ray hits something not tagged
		// Player or RedLine or hits a Line still alive; a pass ending with it false cannot finish
		// the cell, and it is cleared again at the end so the next frame retries.
		if (!checking) {
			checking = true;
			amount=0;
			RaycastHit hit; float topDistance; float bottomDistance; float rightDistance; float leftDistance;
			// A ray that hits nothing leaves checking unchanged, so a missing side does not by
			// itself veto the pass.
			if (Physics.Raycast (transform.position, transform.up, out hit)) {
				if (hit.transform.tag=="Player" || hit.transform.tag == "RedLine") {
					if (hit.transform.GetComponent<Line>() != null) {
						if (!hit.transform.GetComponent<Line>().alive) {
							topDistance = Mathf.Abs(hit.point.x-transform.position.x + (hit.point.y-transform.position.y));
							if (top==null) {
								top=hit.transform.gameObject;
							}
							else if (topDistance<Mathf.Abs(top.transform.position.y-transform.position.y)) {
								top=hit.transform.gameObject;
							}
						}
						else {
							checking=false;
						}
					}
				}
				else {
					checking=false;
				}
			}
			if (Physics.Raycast (transform.position, -transform.up, out hit)) {
				if (hit.transform.tag=="Player" || hit.transform.tag == "RedLine") {
					if (hit.transform.GetComponent<Line>() != null) {
						if (!hit.transform.GetComponent<Line>().alive) {
							bottomDistance = Mathf.Abs(hit.point.x-transform.position.x + (hit.point.y-transform.position.y));
							if (bottom==null) {
								bottom=hit.transform.gameObject;
							}
							else if (bottomDistance<Mathf.Abs(bottom.transform.position.y-transform.position.y)) {
								bottom=hit.transform.gameObject;
							}
						}
						else {
							checking=false;
						}
					}
				}
				else {
					checking=false;
				}
			}
			if (Physics.Raycast (transform.position, transform.right, out hit)) {
				if (hit.transform.tag=="Player" || hit.transform.tag == "RedLine") {
					if (hit.transform.GetComponent<Line>() != null) {
						if (!hit.transform.GetComponent<Line>().alive) {
							rightDistance = Mathf.Abs(hit.point.x-transform.position.x + (hit.point.y-transform.position.y));
							if (right==null) {
								right=hit.transform.gameObject;
							}
							else if (rightDistance<Mathf.Abs(right.transform.position.x-transform.position.x)) {
								right=hit.transform.gameObject;
							}
						}
						else {
							checking=false;
						}
					}
				}
				else {
					checking=false;
				}
			}
			if (Physics.Raycast (transform.position, -transform.right, out hit)) {
				if (hit.transform.tag=="Player" || hit.transform.tag == "RedLine") {
					if (hit.transform.GetComponent<Line>() != null) {
						if (!hit.transform.GetComponent<Line>().alive) {
							leftDistance = Mathf.Abs(hit.point.x-transform.position.x + (hit.point.y-transform.position.y));
							if (left==null) {
								left=hit.transform.gameObject;
							}
							else if (leftDistance<Mathf.Abs(left.transform.position.x-transform.position.x)) {
								left=hit.transform.gameObject;
							}
						}
						else {
							checking=false;
						}
					}
				}
				else {
					checking=false;
				}
			}
			int immovable=0;
			if (right != null) {
				for (int i=0;i<right.GetComponent<Line>().attached.Count;i++) {
					if (right.GetComponent<Line>().attached[i]==left || right.GetComponent<Line>().attached[i]==bottom || right.GetComponent<Line>().attached[i]==top) {
						amount++;
						// Fillers share walls by index: sides[0] takes left and bottom, sides[1]
						// right and bottom, sides[2] right and top, sides[3] left and top.
						sides[1].GetComponent<Filler>().Hori(right);
						sides[2].GetComponent<Filler>().Hori(right);
					}
				}
				if (!right.GetComponent<Line>().movable) {
					immovable++;
					sides[1].GetComponent<Filler>().Hori(right);
					sides[2].GetComponent<Filler>().Hori(right);
				}
			}
			if (left != null) {
				for (int i=0;i<left.GetComponent<Line>().attached.Count;i++) {
					if (left.GetComponent<Line>().attached[i]==right || left.GetComponent<Line>().attached[i]==bottom || left.GetComponent<Line>().attached[i]==top) {
						amount++;
						sides[0].GetComponent<Filler>().Hori(left);
						sides[3].GetComponent<Filler>().Hori(left);
					}
				}
				if (!left.GetComponent<Line>().movable) {
					immovable++;
					sides[0].GetComponent<Filler>().Hori(left);
					sides[3].GetComponent<Filler>().Hori(left);
				}
			}
			if (bottom != null) {
				for (int i=0;i<bottom.GetComponent<Line>().attached.Count;i++) {
					if (bottom.GetComponent<Line>().attached[i]==left || bottom.GetComponent<Line>().attached[i]==right || bottom.GetComponent<Line>().attached[i]==top) {
						amount++;	
						sides[0].GetComponent<Filler>().Vert(bottom);
						sides[1].GetComponent<Filler>().Vert(bottom);
					}
				}
				if (!bottom.GetComponent<Line>().movable) {
					immovable++;
					sides[0].GetComponent<Filler>().Vert(bottom);
					sides[1].GetComponent<Filler>().Vert(bottom);
				}
			}
			if (top != null) {
				for (int i=0;i<top.GetComponent<Line>().attached.Count;i++) {
					if (top.GetComponent<Line>().attached[i]==left || top.GetComponent<Line>().attached[i]==bottom || top.GetComponent<Line>().attached[i]==right) {
						amount++;
						sides[2].GetComponent<Filler>().Vert(top);
						sides[3].GetComponent<Filler>().Vert(top);
					}
				}
				if (!top.GetComponent<Line>().movable) {
					immovable++;
					sides[2].GetComponent<Filler>().Vert(top);
					sides[3].GetComponent<Filler>().Vert(top);
				}
			}
			// Treating zero immovable lines as one keeps the threshold at 8; two immovable lines
			// lower it to 8-2*1 = 6, and four lower it to 2.
			if (immovable==0) {
				immovable=1;
			}
			// For example, four movable walls each listing two of the others as attached give
			// amount 8 and complete the cell.
			if (checking && amount >= 8-2*(immovable-1)) {
				if (sounds != null) {
					Instantiate(sounds, Camera.main.transform.position, Quaternion.identity);
				}
				// Together with pickupLeft, this count reaching zero is what lets WURMHOLE enable
				// its collider.
				GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().amountLeft--;
              alive=false;
			}
			else {
				checking=false;	
			}
		}
	}
}
