using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Shows the stored best score, writing 0 first if none is saved yet.
/// </summary>
public class HighScore : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (!PlayerPrefs.HasKey("Score")) {
			PlayerPrefs.SetInt("Score", 0);
		}
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<Text>().text = "HighScore " + PlayerPrefs.GetInt("Score").ToString();
	}
}
