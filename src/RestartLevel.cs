using UnityEngine;

/// <summary>
/// Sits on the object tagged Respawn. SetInStone freezes the level; its trigger, the end of the
/// Finish object's chain, loads the level again.
/// </summary>
public class RestartLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<Delegator>().actions += Restart;
	}

	/// <summary>
	/// No line grows any more and no start point spawns another.
	/// </summary>
	public void SetInStone () {
		foreach (Line line in FindObjectsOfType<Line>()) {
			line.alive = false;
		}
		foreach (StartPoint start in FindObjectsOfType<StartPoint>()) {
			start.spawned = true;
		}
	}

	void Restart () {
		Application.LoadLevel(Application.loadedLevel);
	}
}
