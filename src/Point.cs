using UnityEngine;

/// <summary>
/// Marker component; it has no behaviour.
/// </summary>
public class Point : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
