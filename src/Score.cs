using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts pellets and saves the total whenever it matches or beats the stored best.
/// </summary>
public class Score : MonoBehaviour {
	public int score;
	// Use this for initialization
	void Start () {
		score = 0;
	}
	
	public void Increase () {
		score +=1;
		if (score >= PlayerPrefs.GetInt ("Score")) {
			PlayerPrefs.SetInt ("Score", score);
		}
		GetComponent<Text> ().text = "Score "+score.ToString();
	}
	// Update is called once per frame
	void Update () {
	}
}
