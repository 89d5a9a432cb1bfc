/*
 * Sweeps this object back and forth along x, or along y when hor is false, turning around at
 * ±14.35; Line flips dir whenever it touches this object, so the sweep also reverses there.
 */
using UnityEngine;

public class Deletor : MonoBehaviour {
    public float speed = 20;
    public bool dir;
    public bool hor = true;
	
	// Update is called once per frame
	void Update () {
        if (hor)
        {
            if (dir)
            {
                // The 0.1 factor makes speed 20 move 2 units a second; the bound is checked after
                // the step, so the object can pass ±14.35 by up to one frame's movement.
                transform.position += new Vector3(speed * Time.deltaTime * .1f, 0, 0);
                if(transform.position.x >= 14.35f)
                {
                    dir = false;
                }
            }
            else
            {
                transform.position += new Vector3(-speed * Time.deltaTime * .1f, 0, 0);
                if (transform.position.x <= -14.35f)
                {
                    dir = true;
                }
            }
        }
        else
        {
            if (dir)
            {
                transform.position += new Vector3(0, speed * Time.deltaTime * .1f, 0);
                if (transform.position.y >= 14.35f)
                {
                    dir = false;
                }
            }
            else
            {
                transform.position += new Vector3(0, -speed * Time.deltaTime * .1f, 0);
                if (transform.position.y <= -14.35f)
                {
                    dir = true;
                }
            }
        }
        
	}
}
