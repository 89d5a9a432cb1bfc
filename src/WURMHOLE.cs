/*
 * Holds the level's exit state that other scripts read through the End tag: its collider is
 * enabled only while amountLeft and pickupLeft are both zero, Activate fires every activator's
 * Delegator actions once, and in alt mode doneWait turns true delay seconds after hitBy first
 * reaches 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class WURMHOLE : MonoBehaviour {
	public int amountLeft; public int pickupLeft;
	public List<GameObject> activators = new List<GameObject>();
	public bool alive = true;
	public float changeSpeed=15;
    [System.NonSerialized] public int hitBy; public bool alt;
	public float delay = 1;
	private float waitTime; [System.NonSerialized] public bool doneWait;
	private bool waitStarted; public GameObject sounds;
	
	void Start () {
	}
	
    public void Activate () {
       // alive drops to false after the first call, so later calls do nothing.
       if (alive) {
          for (int i=0;i<activators.Count;i++) {
              activators[i].GetComponent<Delegator>().actions();
          }
		  alive=false;
		    if (sounds != null) {
			Instantiate(sounds, Camera.main.transform.position, Quaternion.identity);
			}
		}
    }
	
	void Update () {
		if (amountLeft == 0 && pickupLeft == 0) {
			GetComponent<Collider>().enabled = true;
		}
		else {
			GetComponent<Collider>().enabled =  false;
		}
		if (alt && hitBy>=1 && !waitStarted) {
			waitTime = Time.time;
			waitStarted = true;
		}
		if (alt && waitStarted && !doneWait && waitTime+delay < Time.time) {
			doneWait = true;
		}
	}
}
