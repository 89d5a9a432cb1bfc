/*
 * Spawns the player's first Line from this point on the first direction key press, and recolours
 * itself as the End-tagged WURMHOLE switches to alt. Nothing runs until the object's Delegator
 * actions set alive. An altStart point begins in altColor and fades to white; a normal one fades
 * from black to altColor.
 */
using UnityEngine;

public class StartPoint : MonoBehaviour {
	[System.NonSerialized] public bool spawned=false;
	public GameObject line; public bool altStart;
	public Color altColor;
	private float timer;
	private bool alive;

	// Use this for initialization
	void Start () {

		if (altStart) {
			GetComponent<SpriteRenderer>().color = altColor;
		}
        GetComponent<Delegator>().actions += Resurect;
	}
    void Resurect () {
	  alive = true;
	}

	// Update is called once per frame
	void Update () {
       if (alive) {
	    // && binds tighter than ||, so a normal point may spawn as soon as it is alive, while an
	    // altStart point also waits for WURMHOLE hitBy at least 1 and doneWait; spawned limits
	    // each point to one Line.
	    if (!spawned && !altStart || (altStart && GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().hitBy>=1 && !spawned && GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().doneWait)) {
			if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)) {
		   		// Rotation and direction go together: left 180 and 1, right 0 and 2, up 90 and
		   		// 3, down 270 and 4.
		   		GameObject newLine = Instantiate (line, transform.position, Quaternion.Euler(new Vector3(0,0,180)));
			    // Each spawned Line is marked non-first, starting and movable and is named Line,
			    // with only rotation and direction differing per key.
			    newLine.GetComponent<Line>().first = false;
				newLine.GetComponent<Line>().startDir=true;
				newLine.name = "Line";
				newLine.GetComponent<Line>().direction=1;
				newLine.GetComponent<Line>().movable=true;
				spawned = true;
			}
			else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)) {
		   		GameObject newLine = Instantiate (line, transform.position, Quaternion.Euler(new Vector3(0,0,0)));
				newLine.GetComponent<Line>().first = false;
				newLine.GetComponent<Line>().startDir=true;
				newLine.name = "Line";
				newLine.GetComponent<Line>().direction=2;
				newLine.GetComponent<Line>().movable=true;
				spawned = true;	
			}
		   else if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)) {
		   		GameObject newLine = Instantiate (line, transform.position, Quaternion.Euler(new Vector3(0,0,90)));
				newLine.GetComponent<Line>().first = false;
				newLine.GetComponent<Line>().startDir=true;
				newLine.name = "Line";
				newLine.GetComponent<Line>().direction=3;
				newLine.GetComponent<Line>().movable=true;
				spawned = true;	
			}
		   else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)) {
		   		GameObject newLine = Instantiate (line, transform.position, Quaternion.Euler(new Vector3(0,0,270)));
				newLine.GetComponent<Line>().first = false;
				newLine.GetComponent<Line>().startDir=true;
				newLine.name = "Line";
				newLine.GetComponent<Line>().direction=4;
				newLine.GetComponent<Line>().movable=true;
				spawned = true;	
		    }
	   }
	   // Timer advances by changeSpeed times a tenth of the frame time; at the default changeSpeed
	   // of 15 the fade takes about two thirds of a second.
	   if (GameObject.FindGameObjectWithTag("End") !=null && GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().alt && GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().hitBy>=1 && timer<1) {
			timer += GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().changeSpeed*Time.deltaTime*0.1f;
		   if (altStart == true) {
			  GetComponent<SpriteRenderer>().color = Color.Lerp(altColor, Color.white, timer);
		   }
		   else {
			  GetComponent<SpriteRenderer>().color = Color.Lerp (Color.black, altColor, timer);
		   }
	   }
	  }
	}
}
