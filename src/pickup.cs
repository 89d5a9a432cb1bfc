/*
 * Animates a ring pickup: an alt one starts in startColor with its collider off and, once the
 * End-tagged WURMHOLE has alt set and hitBy at least 1, blends to altColor and becomes
 * collectable. When its Delegator actions fire it plays a sound, destroys sub, then fades to
 * stopColor while slowing both rings' spin to zero.
 */
using UnityEngine;

public class pickup : MonoBehaviour {
	
	public bool alt = false;
	public Color altColor;
	public Color startColor;
	private float timer;

	public bool alive;	
	public GameObject sub;
	public Color stopColor;
	public GameObject otherRing;
	public float fadeSpeed;
	private float timer2;
	public GameObject sounds;

	// Use this for initialization
	void Start () {
		if (alt) {
			GetComponent<Collider>().enabled = false;
			GetComponent<SpriteRenderer>().color = startColor;
		}
		GetComponent<Delegator>().actions += PickedUp;
	}
	
	void PickedUp () {
		alive=true;
		if (sounds != null) {
		Instantiate(sounds, Camera.main.transform.position, Quaternion.identity);
		}

		Destroy (sub);
	}
	
	// Update is called once per frame
	void Update () {
		if (GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().alt && GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().hitBy>=1 && alt && timer<1) {
			timer += GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().changeSpeed*Time.deltaTime*0.1f;
			GetComponent<SpriteRenderer>().color = Color.Lerp (startColor, altColor, timer);
			GetComponent<Collider>().enabled=true;
		}
		if (alive && timer2<1) {
			timer2 += fadeSpeed*Time.deltaTime*0.1f;
			GetComponent<SpriteRenderer>().color = Color.Lerp (Color.black, stopColor, timer2);
			otherRing.GetComponent<SpriteRenderer>().color= GetComponent<SpriteRenderer>().color;
			// Lerping from rotationSpeed rather than realSpeed gives a straight ramp, so halfway
			// through timer2 the rings turn at half speed.
			GetComponent<StartingRotation>().realSpeed = Mathf.Lerp(GetComponent<StartingRotation>().rotationSpeed,0,timer2);
			otherRing.GetComponent<StartingRotation>().realSpeed = Mathf.Lerp(otherRing.GetComponent<StartingRotation>().rotationSpeed,0,timer2);
		}
	}
}
