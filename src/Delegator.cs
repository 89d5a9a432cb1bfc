using UnityEngine;

/// <summary>
/// Shared trigger hub; other scripts add handlers to actions and invoke it.
/// </summary>
public class Delegator : MonoBehaviour {
	public delegate void StoreActions();
	public StoreActions actions;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
