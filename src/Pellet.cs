/*
 * When its Delegator actions fire, adds one to the Score on the score object, jumps to a random
 * point within ±maxX and ±maxY, and spawns the sounds prefab at the camera.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Pellet : MonoBehaviour {
	public GameObject score;
	public float maxX;
	public float maxY;
	public GameObject sounds;
	// Use this for initialization
	void Start () {
	  GetComponent<Delegator>().actions += Increase;
	}
	
	void Increase () {
		score.GetComponent<Score>().Increase ();
		transform.position = new Vector3 (Random.Range (-maxX, maxX), Random.Range (-maxY, maxY), 0);
		Instantiate (sounds, Camera.main.transform.position, Quaternion.identity);
	}
	// Update is called once per frame
	void Update () {
	}
}
