using UnityEngine;

/// <summary>
/// Loads the saved scene index, or scene 1 when nothing has been saved.
/// </summary>
public class Continue : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<Delegator>().actions += LetContinue;
	}
	
	void LetContinue () {
			if (PlayerPrefs.HasKey("Saved")) {
				Application.LoadLevel(PlayerPrefs.GetInt ("Saved"));
			}
			else {
				Application.LoadLevel(1);
			}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
