using UnityEngine;

/// <summary>
/// One-shot sound object that is kept across scene loads and removes itself once its audio stops.
/// </summary>
public class DestroyAfterPlay : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (!GetComponent<AudioSource>().isPlaying) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad (gameObject);
	}
}
