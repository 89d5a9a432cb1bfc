/*
 * Fades the attached AudioSource in or out over one timed ramp, then waits for its Delegator
 * actions to start the next ramp in the opposite direction.
 */
using UnityEngine;

public class FadeMusic : MonoBehaviour {

	public bool faded;
	private float timer;
	public float fadeSpeed=17;
	public float maxVol=1;
	private bool alive =true;

	void Start () {
		GetComponent<Delegator>().actions += Fader;
		GetComponent<AudioSource>().Play();
	}

	void Fader () {
		alive =true;
	}

	// Update is called once per frame
	void Update () {
		if (alive) {
			if (timer<1) {
				timer += fadeSpeed*Time.deltaTime*0.1f;
				if (!faded) {
					GetComponent<AudioSource>().volume = Mathf.Lerp(0, maxVol, timer);
				}
				else {
					GetComponent<AudioSource>().volume = Mathf.Lerp(maxVol, 0, timer);
				}
			}
			else {
				timer=0;
				alive = false;
				// Flipping faded makes the next ramp run the other way.
				faded = !faded;
			}
		}

	}
}
