/*
 * Handles a line segment that grows under arrow or WASD control. A movable line stretches along
 * its local x from zero scale and casts a ray ahead from checker every frame, remembering the
 * nearest object and the reaction its tag calls for. Once checker reaches that point, the line
 * stops and reacts: it links to another line, fails the level on walls, activates the End
 * WURMHOLE, or triggers pickups and snakes. A turn key stops the line and spawns a perpendicular
 * copy of otherline at its tip. The object named Deletor destroys stopped lines and fails the
 * level on live ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class Line : MonoBehaviour
{
    public bool movable = true;
    public float speed = 15;
    private float waitTime;
    [System.NonSerialized]
    public int dirChange;
    public GameObject otherline;
    public GameObject checker;
    /// <summary>
    /// A first line waits in Update for a starting key before growing; spawned lines get first
    /// false and startDir true so they grow at once.
    /// </summary>
    public bool first;
    [System.NonSerialized]
    public GameObject parentLine;
    /// <summary>
    /// Distance along the travel axis from checker to the recorded hit, refreshed whenever a nearer
    /// hit is seen.
    /// </summary>
    private float store;
    private Vector3 point;
    /// <summary>
    /// True while a hit has been recorded and not yet reached.
    /// </summary>
    private bool checking = false;
    [System.NonSerialized]
    public GameObject target;
    /// <summary>
    /// Reaction for the recorded hit, from its tag: 1 Player, 2 Walls or RedLine, 3 End, 4 Pick, 5
    /// Snake.
    /// </summary>
    private int type;
    [System.NonSerialized]
    public bool startDir;
    [System.NonSerialized]
    public bool alive = true;
    [System.NonSerialized]
    public int direction = 0;
    [System.NonSerialized]
    public List<GameObject> attached = new List<GameObject>();
    /// <summary>
    /// Coordinate of the recorded hit on the travel axis (x for directions 1 and 2, y for 3 and 4);
    /// crossing it counts as reaching the hit even if the distance test misses.
    /// </summary>
    private float dontpass = 0;
    float delay = .03f;
    /// <summary>
    /// Progress of the black-to-white fade in ChangeManager; 1 means finished.
    /// </summary>
    private float timer = 0;
    public GameObject sounds; 

    // Use this for initialization
    void Start()
    {
        // If End is already in alt mode with hitBy at least 1, the line starts white and its fade
        // is marked done.
        if (GameObject.FindGameObjectWithTag("End") != null && GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().alt && GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().hitBy >= 1)
        {
            GetComponent<SpriteRenderer>().color = Color.white;
            timer = 1;
        }
        if (movable)
        {
            waitTime = Time.time;
            // Growth starts from zero length; ScaleManager adds to the x scale each frame.
            transform.localScale = new Vector3(0, 1, 1);
        }
        else
        {
            // An immovable line never scans or grows but can still fade in ChangeManager.
            alive = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (movable)
        {
            // Until a start key is pressed the first line has no direction; the key sets rotation
            // and direction together, so the local x axis used for growth points the chosen way.
            if (!startDir)
            {
                if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
                {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                    startDir = true;
                    direction = 1;
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
                {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    startDir = true;
                    direction = 2;
                }
                else if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
                {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                    startDir = true;
                    direction = 3;
                }
                else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
                {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, 270));
                    startDir = true;
                    direction = 4;
                }
            }
            // Non-first lines grow at once; the first line only after its starting key.
            if (!first || (first && startDir))
            {
                ScaleManager();

            }
            // During the first delay (0.03 s) after Start, Controller refuses turns, so a key
            // pressed then is stored in dirChange; a frame in this window with no new press, or
            // with dirChange already set, resets it to 0.
            if (waitTime + delay > Time.time)
            {
                if ((Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)) && dirChange == 0)
                {
                    dirChange = 1;
                }
                else if ((Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)) && dirChange == 0)
                {
                    dirChange = 2;
                }
                else if ((Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)) && dirChange == 0)
                {
                    dirChange = 3;
                }
                else if ((Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)) && dirChange == 0)
                {
                    dirChange = 4;
                }
                else
                {
                    dirChange = 0;
                }
            }
        }
        // Runs for every line, movable or not, so stopped lines fade too.
        ChangeManager();
    }
    private void ChangeManager()
    {
        if (GameObject.FindGameObjectWithTag("End") != null && !alive)
        {
            if (GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().alt && GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().hitBy >= 1 && timer < 1)
            {
                // With changeSpeed 10 the timer gains 1 per second, so the fade takes one second;
                // Color.Lerp clamps t to 0..1.
                timer += GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().changeSpeed * Time.deltaTime * .1f;
                GetComponent<SpriteRenderer>().color = Color.Lerp(Color.black, Color.white, timer);
            }
        }
    }
    private void ScaleManager()
    {
        if (alive)
        {
            // A target the sweeper has deleted is dropped, so the cast below finds the next one.
            if (checking && target == null)
            {
                checking = false;
            }
            // Checked before this frame's raycast, using last frame's hit: the checker has reached
            // it when the distance exceeds the last stored one or it has crossed dontpass. Example
            // moving right with dontpass 5 and checker x 5.02: dontpass <= x holds, so the hit is
            // handled.
            if (Mathf.Abs(point.x - checker.transform.position.x + (point.y - checker.transform.position.y)) > store || (direction == 1 && dontpass >= checker.transform.position.x) || (direction == 2 && dontpass <= checker.transform.position.x) || (direction == 3 && dontpass <= checker.transform.position.y) || (direction == 4 && dontpass >= checker.transform.position.y))
            {
                if (checking)
                {
                    // Pick and Snake hits do not stop the line; every other type ends growth.
                    if (type != 4 && type != 5)
                    {
                        alive = false;
                        // Sets the length so the line ends at the hit point: a 5 unit gap gives an
                        // x scale of about 0.5.
                        transform.localScale = new Vector3(((1 * (Mathf.Abs(point.x - transform.position.x + (point.y - transform.position.y))) / (10.0002f))), 1, 1);
                    }
                    if (type == 1)
                    {
                        // Player-tagged hits are lines; the target's collider is switched off so
                        // CheckingForLine's ray passes through to whatever lies beyond, then
                        // restored, and both lines record the link.
                        target.GetComponent<Collider>().enabled = false;
                        CheckingForLine();
                        target.GetComponent<Line>().attached.Add(gameObject);
                        attached.Add(target);
                        target.GetComponent<Collider>().enabled = true;
                    }
                    else if (type == 2)
                    {
                        // Hitting a wall or red line freezes the level through RestartLevel and
                        // runs the actions on the Finish object.
                        GameObject.FindGameObjectWithTag("Respawn").GetComponent<RestartLevel>().SetInStone();
                        GameObject.FindGameObjectWithTag("Finish").GetComponent<Delegator>().actions.Invoke();
                    }
                    else if (type == 3)
                    {
                        // In alt mode, the first line to reach End only sets hitBy to 1, which
                        // also starts the fade in ChangeManager. A later line then finds hitBy at
                        // least 1 and calls Activate. Without alt mode, any arrival activates.
                        if ((GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().alt && (GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().hitBy >= 1)) || !GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().alt)
                        {
                            GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().Activate();
                        }
                        else
                        {
                            GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().hitBy = 1;
                            alive = false;
                        }
                    }
                    else if (type == 4)
                    {
                        // The pickup is counted once: its collider is disabled so later rays miss
                        // it, and clearing checking lets the line keep growing toward the next
                        // hit.
                        GameObject.FindGameObjectWithTag("End").GetComponent<WURMHOLE>().pickupLeft--;
                        checking = false;
                        target.GetComponent<Collider>().enabled = false;
                        target.GetComponent<Delegator>().actions.Invoke();
                    }
                    else if(type == 5)
                    {
                        // Clearing checking lets the line keep growing and record a fresh hit on
                        // the next cast.
                        target.GetComponent<Delegator>().actions.Invoke();
                        checking = false;
                    }
                }
            }
            RaycastHit hit;
            // The ray runs along checker's up vector and ignores this line and parentLine.
            if (Physics.Raycast(checker.transform.position, checker.transform.up, out hit) && hit.transform.gameObject != gameObject && hit.transform.gameObject != parentLine)
            {
                // Travel is axis-aligned, so one of the two differences is about zero and the sum
                // is the distance along the travel axis: checker at (2, 0) and hit at (5, 0) give
                // 3.
                float score = Mathf.Abs(hit.point.x - checker.transform.position.x + (hit.point.y - checker.transform.position.y));
                // A hit is taken when nothing is recorded or it is nearer than the stored one; as
                // the line closes in the score shrinks, so approaching frames keep refreshing it.
                if (!checking || score < store)
                {
                    store = score;
                    point = hit.point;
                    target = hit.transform.gameObject;
                    checking = true;
                    if(direction == 1 || direction == 2)
                    {
                        dontpass = hit.point.x;
                    }
                    else if(direction == 3 || direction == 4)
                    {
                        dontpass = hit.point.y;
                    }
                    if (hit.transform.tag == "Player")
                    {
                        type = 1;
                    }
                    else if (hit.transform.tag == "Walls" || hit.transform.tag == "RedLine")
                    {
                        type = 2;
                    }
                    else if (hit.transform.tag == "End")
                    {
                        type = 3;
                    }
                    else if (hit.transform.tag == "Pick")
                    {
                        type = 4;
                    }
                    else if (hit.transform.tag == "Snake")
                    {
                        type = 5;
                    }
                    // Controller is only reached from here, so a turn is processed only on a frame
                    // whose ray records a new or nearer hit.
                    Controller();
                }
            }
            if (alive)
            {
                // With speed 15 the x scale grows by 1.5 a second.
                transform.localScale += new Vector3(speed * Time.deltaTime * .1f, 0, 0);
            }
            Debug.DrawRay(checker.transform.position, checker.transform.up, Color.green);
        }
    }
    private void CheckingForLine()
    {
        RaycastHit hit;
        // Casts the same ray again after stopping on a line, also skipping the target, to find
        // what lies past it.
        if (Physics.Raycast(checker.transform.position, checker.transform.up, out hit) && hit.transform.gameObject != target && hit.transform.gameObject != gameObject && hit.transform.gameObject != parentLine)
        {
            if (hit.transform.tag == "Player" || hit.transform.tag == "RedLine")
            {
                // A continuation line is spawned at the hit point with this line's rotation and
                // direction, anchored to the line it landed on.
                GameObject newLine = Instantiate(otherline, hit.point, Quaternion.Euler(new Vector3(0, 0, transform.eulerAngles.z)));
                newLine.GetComponent<Line>().parentLine = hit.transform.gameObject;
                newLine.GetComponent<Line>().first = false;
                newLine.GetComponent<Line>().startDir = true;
                newLine.name = "Line";
                hit.transform.GetComponent<Line>().attached.Add(newLine);
                newLine.GetComponent<Line>().attached.Add(hit.transform.gameObject);
                newLine.GetComponent<Line>().direction = direction;
                if(sounds != null)
                {
                    // The optional sound prefab is spawned at the main camera's position.
                    Instantiate(sounds, Camera.main.transform.position, Quaternion.identity);
                }
                    
            }
            else if (hit.transform.tag == "Walls")
            {
                GameObject.FindGameObjectWithTag("Respawn").GetComponent<RestartLevel>().SetInStone();
                GameObject.FindGameObjectWithTag("Finish").GetComponent<Delegator>().actions.Invoke();
            }
            else if (hit.transform.tag == "End" || hit.transform.tag == "Pick" || hit.transform.tag == "Snake")
            {
                // End, Pick and Snake are looked through: each collider is off during the
                // recursive cast and restored after, so each such object on the ray is skipped
                // once and the recursion ends after the last of them.
                hit.transform.GetComponent<Collider>().enabled = false;
                CheckingForLine();
                hit.transform.GetComponent<Collider>().enabled = true;
            }
        }
    }
    private void Controller()
    {
        // Left or right turns are only allowed from a vertical line (90° or 270°), and up or down
        // only from a horizontal one (0° or 180°), once delay has passed since Start; a live key
        // press or a stored dirChange both qualify.
        if ((Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)) && alive && ((int)transform.eulerAngles.z == 90 || (int)transform.eulerAngles.z == 270) && waitTime + delay <= Time.time
            || alive && waitTime + delay <= Time.time && dirChange == 1 && ((int)transform.eulerAngles.z == 90 || (int)transform.eulerAngles.z == 270))
        {
            this.alive = false;
            // The new segment starts at checker, the tip of this line, pointing the new way; this
            // line stops and sets its target to the new segment.
            GameObject newLine = Instantiate(otherline, checker.transform.position, Quaternion.Euler(new Vector3(0, 0, 180)));
            newLine.GetComponent<Line>().parentLine = gameObject;
            newLine.GetComponent<Line>().first = false;
            newLine.GetComponent<Line>().startDir = true;
            this.target = newLine;
            newLine.name = "Line";
            attached.Add(newLine);
            newLine.GetComponent<Line>().attached.Add(gameObject);
            newLine.GetComponent<Line>().direction = 1;
        }
        else if ((Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)) && alive && ((int)transform.eulerAngles.z == 90 || (int)transform.eulerAngles.z == 270) && waitTime + delay <= Time.time
            || alive && waitTime + delay <= Time.time && dirChange == 2 && ((int)transform.eulerAngles.z == 90 || (int)transform.eulerAngles.z == 270))
        {
            this.alive = false;
            GameObject newLine = Instantiate(otherline, checker.transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
            newLine.GetComponent<Line>().parentLine = gameObject;
            newLine.GetComponent<Line>().first = false;
            newLine.GetComponent<Line>().startDir = true;
            this.target = newLine;
            newLine.name = "Line";
            attached.Add(newLine);
            newLine.GetComponent<Line>().attached.Add(gameObject);
            newLine.GetComponent<Line>().direction = 2;
        }
        else if ((Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)) && alive && ((int)transform.eulerAngles.z == 180 || (int)transform.eulerAngles.z == 0) && waitTime + delay <= Time.time
            || alive && waitTime + delay <= Time.time && dirChange == 4 && ((int)transform.eulerAngles.z == 180 || (int)transform.eulerAngles.z == 0))
        {
            this.alive = false;
            GameObject newLine = Instantiate(otherline, checker.transform.position, Quaternion.Euler(new Vector3(0, 0, 270)));
            newLine.GetComponent<Line>().parentLine = gameObject;
            newLine.GetComponent<Line>().first = false;
            newLine.GetComponent<Line>().startDir = true;
            this.target = newLine;
            newLine.name = "Line";
            attached.Add(newLine);
            newLine.GetComponent<Line>().attached.Add(gameObject);
            newLine.GetComponent<Line>().direction = 4;
        }
        else if ((Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)) && alive && ((int)transform.eulerAngles.z == 180 || (int)transform.eulerAngles.z == 0) && waitTime + delay <= Time.time
            || alive && waitTime + delay <= Time.time && dirChange == 3 && ((int)transform.eulerAngles.z == 180 || (int)transform.eulerAngles.z == 0))
        {
            this.alive = false;
            GameObject newLine = Instantiate(otherline, checker.transform.position, Quaternion.Euler(new Vector3(0, 0, 90)));
            newLine.GetComponent<Line>().parentLine = gameObject;
            newLine.GetComponent<Line>().first = false;
            newLine.GetComponent<Line>().startDir = true;
            this.target = newLine;
            newLine.name = "Line";
            attached.Add(newLine);
            newLine.GetComponent<Line>().attached.Add(gameObject);
            newLine.GetComponent<Line>().direction = 3;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        // Matched by object name, not tag.
        if (other.name == "Deletor")
        {
            if (!alive)
            {
                // Neighbours are unlinked first so none of them keeps a reference to this
                // destroyed object in target, parentLine or attached.
                for (int i = 0; i < attached.Count; i++)
                {
                    attached[i].GetComponent<Line>().attached.Remove(gameObject);
                    if (attached[i].GetComponent<Line>().target == gameObject)
                    {
                        attached[i].GetComponent<Line>().target = null;
                    }
                    if (attached[i].GetComponent<Line>().parentLine == gameObject)
                    {
                        attached[i].GetComponent<Line>().parentLine = null;
                    }
                }
                // Each contact flips the Deletor's dir, so it bounces off every line it touches.
                other.GetComponent<Deletor>().dir = !other.GetComponent<Deletor>().dir;
                Destroy(gameObject);
            }
            else
            {
                // A live line touched by the Deletor is hidden, stopped and has its collider
                // disabled, and the level is failed as on a wall hit.
                GetComponent<SpriteRenderer>().color = Color.clear;
                alive = false;
                GetComponent<Collider>().enabled = false;
                other.GetComponent<Deletor>().dir = !other.GetComponent<Deletor>().dir;
                GameObject.FindGameObjectWithTag("Respawn").GetComponent<RestartLevel>().SetInStone();
                GameObject.FindGameObjectWithTag("Finish").GetComponent<Delegator>().actions.Invoke();
            }
        }
    }
    void OnTriggerStay(Collider other)
    {
        // Repeats OnTriggerEnter's handling on every physics step the overlap lasts.
        if (other.name == "Deletor")
        {
            if (!alive)
            {
                for (int i = 0; i < attached.Count; i++)
                {
                    attached[i].GetComponent<Line>().attached.Remove(gameObject);
                    if (attached[i].GetComponent<Line>().target == gameObject)
                    {
                        attached[i].GetComponent<Line>().target = null;
                    }
                    if (attached[i].GetComponent<Line>().parentLine == gameObject)
                    {
                        attached[i].GetComponent<Line>().parentLine = null;
                    }
                }
                other.GetComponent<Deletor>().dir = !other.GetComponent<Deletor>().dir;
                Destroy(gameObject);
            }
            else
            {
                GetComponent<SpriteRenderer>().color = Color.clear;
                alive = false;
                GetComponent<Collider>().enabled = false;
                other.GetComponent<Deletor>().dir = !other.GetComponent<Deletor>().dir;
                GameObject.FindGameObjectWithTag("Respawn").GetComponent<RestartLevel>().SetInStone();
                GameObject.FindGameObjectWithTag("Finish").GetComponent<Delegator>().actions.Invoke();
            }
        }
    }
}
