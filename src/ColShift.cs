/*
 * Colours this sprite and a chain of ring sprites from the state of the parent's WURMHOLE
 * component. Start hides them all while pickupLeft or amountLeft is non-zero, and otherwise gives
 * each one a random pallete colour. After that, Update picks a new colour for this sprite every
 * delay seconds and passes each old colour one step down rings, so the colours ripple outward. The
 * parent must carry a WURMHOLE component.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ColShift : MonoBehaviour
{
    /// <summary>
    /// Time of the last colour step; Start seeds it so the first step comes delay seconds later.
    /// </summary>
    private float waitTime;
    public List<GameObject> rings = new List<GameObject>();
    public List<Color> pallete = new List<Color>();
    public float delay = .1f;
    // Use this for initialization
    void Start()
    {
        if (transform.parent.GetComponent<WURMHOLE>().pickupLeft != 0 || transform.parent.GetComponent<WURMHOLE>().amountLeft != 0)
        {
            GetComponent<SpriteRenderer>().color = Color.clear;
            for (int i = 0; i < rings.Count; i++)
            {
                rings[i].GetComponent<SpriteRenderer>().color = Color.clear;
            }
        }
        else
        {
            // The int overload of Random.Range excludes its upper bound, so every pallete index
            // from 0 to Count - 1 can be picked.
            GetComponent<SpriteRenderer>().color = pallete[Random.Range(0, pallete.Count)];
            for (int i = 0; i < rings.Count; i++)
            {
                rings[i].GetComponent<SpriteRenderer>().color = pallete[Random.Range(0, pallete.Count)];
            }
        }
        waitTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (waitTime + delay < Time.time)
        {
            waitTime = Time.time;
            // The old head colour is captured before it is replaced so it can be handed to the
            // first ring.
            Color store = GetComponent<SpriteRenderer>().color;
            if (transform.parent.GetComponent<WURMHOLE>().pickupLeft != 0 || transform.parent.GetComponent<WURMHOLE>().amountLeft != 0)
            {
                GetComponent<SpriteRenderer>().color = Color.clear;
            }
            else if (transform.parent.GetComponent<WURMHOLE>().alive)
            {
                GetComponent<SpriteRenderer>().color = pallete[Random.Range(0, pallete.Count)];
            }
            else
            {
                GetComponent<SpriteRenderer>().color = Color.black;
            }
            // Example with rings holding [A, B]: ring 0 takes the old sprite colour, ring 1 takes
            // A, and B is discarded.
            for (int i = 0; i < rings.Count; i++)
            {
                Color ringColor = rings[i].GetComponent<SpriteRenderer>().color;
                rings[i].GetComponent<SpriteRenderer>().color = store;
                store = ringColor;
            }
        }
    }
}
