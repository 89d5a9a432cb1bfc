/*
 * Once its Delegator actions set alive, eases localScale toward target along one of three curves
 * picked by form, and partway through fires the Delegator actions of every object in next one
 * time.
 */
using UnityEngine;
using System.Collections.Generic;

public class RectangleMovement : MonoBehaviour {
	public bool alive;
	public Vector3 target;
	public float moveSpeed=13;
	private float timer;
	private bool doneDeed;
	public List<GameObject> next = new List<GameObject>();
	public int form=1;

	// Use this for initialization
	void Start () {
		GetComponent<Delegator>().actions += GetGoin;
	}
	
	void GetGoin () {
		alive=true;
	}
	// Update is called once per frame
	void Update () {
		if (alive) {
			if (timer<1) {
				timer += moveSpeed*Time.deltaTime*0.1f;
				if (form==1) {
					transform.localScale = Vector3.Lerp (transform.localScale, Vector3.Lerp (transform.localScale, target, timer), timer);
				}
				else if (form==3) {
					// Mathf.Lerp(0, timer, timer) equals timer squared, so this curve starts
					// slower than the plain one.
					transform.localScale = Vector3.Lerp (transform.localScale, target, Mathf.Lerp(0, timer, timer));
				}
				else {
					transform.localScale = Vector3.Lerp (transform.localScale, target, timer);
				}
			}
			else {
				alive=false;
			}
			// Only forms 1 and 2 start the chain; timer is never reset, so it fires once.
			if ((timer>0.27f && form==2) || (timer>0.45f && form==1)) {
				if (next!=null && !doneDeed) {
					for (int i=0;i<next.Count;i++) {
						next[i].GetComponent<Delegator>().actions();
					}
					doneDeed =true;
				}
			}
		}
	}
}
