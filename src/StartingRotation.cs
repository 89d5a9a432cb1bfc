/*
 * Spins this object about z at realSpeed degrees per second, copying its parent's sprite colour
 * each frame when changeCol is set; realSpeed starts from rotationSpeed.
 */
using UnityEngine;

public class StartingRotation : MonoBehaviour {
	public float rotationSpeed; [System.NonSerialized] public float realSpeed; public bool changeCol=true;

	// Use this for initialization
	void Start () {
		realSpeed = rotationSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.parent != null && changeCol) {
			GetComponent<SpriteRenderer>().color = transform.parent.GetComponent<SpriteRenderer>().color;
		}
		transform.rotation = Quaternion.Euler (0, 0, transform.eulerAngles.z + realSpeed*Time.deltaTime);
	}
}
