/*
 * Stretches this object's scale toward points it is given. Hori animates the x scale toward a
 * target object's x distance and Vert the y scale toward its y distance, each with its own timer.
 * Both timers start at 1, so nothing animates until one of those methods is called.
 */
using UnityEngine;

public class Filler : MonoBehaviour {
    [System.NonSerialized]
    public Vector3 stopSpot;
    GameObject whichOne;
    public float moveSpeed;
    /// <summary>
    /// World distance per unit of scale: a gap of 5.1996 gives a scale of 100.
    /// </summary>
    public float scaleMeasure = .051996f;
    [System.NonSerialized]
    public Vector3 stopSpot2;
    GameObject whichOne2;
    private float timer = 1;
    private float timer2 = 1;
	// Use this for initialization
	void Start () {
        // Detaching at start lets the scale change without being affected by a parent's scale.
        transform.parent = null;
	}
	
	// Update is called once per frame
	void Update () {
        if (timer < 1)
        {
            timer += moveSpeed * Time.deltaTime * .1f;
            // Nesting Lerp with the same t moves t² of the remaining gap each frame, e.g. 25% at
            // timer 0.5; Lerp clamps t to 1, so the frame that takes timer past 1 lands exactly on
            // the target.
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.Lerp(transform.localScale, new Vector3((1 * (Mathf.Abs(stopSpot.x - transform.position.x)) / scaleMeasure), transform.localScale.y, 1), timer), timer);
        }
        if (timer2 < 1)
        {
            timer2 += moveSpeed * Time.deltaTime * .1f;
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.Lerp(transform.localScale, new Vector3(transform.localScale.x, (1 * (Mathf.Abs(stopSpot2.y - transform.position.y)) / scaleMeasure), 1), timer2), timer2);
        }
    }
    public void Hori(GameObject ob)
    {
        // Calling again with the same object does nothing, so a running animation is not
        // restarted.
        if (whichOne != null)
        {
            if (whichOne != ob)
            {
                timer = 0;
                stopSpot = ob.transform.position;
                whichOne = ob;
            }
        }
        else
        {
            timer = 0;
            stopSpot = ob.transform.position;
            whichOne = ob;
        }
    }
    /// <summary>
    /// Same pattern as Hori, but for the y scale, using timer2 and stopSpot2.
    /// </summary>
    public void Vert(GameObject ob)
    {
        if (whichOne2 != null)
        {
            if (whichOne2 != ob)
            {
                timer2 = 0;
                stopSpot2 = ob.transform.position;
                whichOne2 = ob;
            }
        }
        else
        {
            timer2 = 0;
            stopSpot2 = ob.transform.position;
            whichOne2 = ob;
        }
    }
}
