/*
 * Tracks whether this object's 2D trigger currently overlaps a collider tagged "Exit", setting
 * Entered on enter and clearing it on exit.
 */
using UnityEngine;

public class OnRoomTriggerHandler : MonoBehaviour {

    [HideInInspector]
    public bool Entered = false;

    void Start () {
	
	}
	
	void Update () {
	
	}

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Exit")
        {
            Entered = true;
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag == "Exit")
        {
            Entered = false;
        }
    }
}
