/*
 * Types words into the attached UI Text a character per step once its Delegator actions set alive,
 * playing the sound object's AudioSource each step, then fires the Delegator actions of every
 * object in next.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Typing : MonoBehaviour {
	public string words;
	public float typingSpeed =100;
	private float waitTime;
	private string currentWords;
    public bool alive;
	private int letter = 0;
	public GameObject sound;
	public float delay=1; [System.NonSerialized]  private float waitTime2=-1;

	public List<GameObject> next = new List<GameObject>();

	// Use this for initialization
	void Start () {
		waitTime=Time.time;
		GetComponent<Text>().text =string.Empty;
		GetComponent<Delegator>().actions += Texting;
	}
	
	void Texting () {
		alive = true;
		waitTime2 =Time.time;
	}
	
	// Update is called once per frame
	void Update () {
       if (alive) {
	    // A step normally waits typingSpeed/100 seconds after the last one and delay seconds after
	    // activation; holding Space or Return cuts this to typingSpeed/400 and skips delay, e.g. 1
	    // s versus 0.25 s at 100.
	    if ((typingSpeed/100+waitTime<=Time.time && waitTime2+delay<=Time.time) || ((Input.GetKey(KeyCode.Space) || Input.GetKey (KeyCode.Return)) && typingSpeed/400+waitTime<=Time.time)) {
		   waitTime=Time.time;
		   currentWords += words[letter];
		   letter++;
		   // Spaces after the typed character are appended in the same step, so they never cost a
		   // separate wait.
		   for (int i=letter;i<words.Length;i++) {
			   if (words[i]==' ') {
				   currentWords+=words[letter];
				   letter++;
			   }
			   else {
				   break;
			   }
		   }
		   GetComponent<Text>().text = currentWords;
		   sound.GetComponent<AudioSource>().Play();
		   if (letter == words.Length) {
              alive=false;
				 if (next!=null) {
				   for (int i=0;i<next.Count;i++) {
					next[i].GetComponent<Delegator>().actions();
				   }
				 }
				}
	   }
	  }
	}
}
