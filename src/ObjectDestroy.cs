/*
 * Destroys its GameObject in one of three ways chosen by method. Time destroys it destroyTimer
 * seconds after Start. OnExitScreen destroys it once its sprite has been seen and then leaves
 * every camera. OnCollision destroys it on a collision or trigger contact with an object whose tag
 * is listed in objectTagsCollision.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class for destroy Object
/// </summary>
public class ObjectDestroy : MonoBehaviour {



    public enum Method
    {
        Time,
        OnExitScreen,
        OnCollision,
    }

    public Method method;

    public List<string> objectTagsCollision;

    public float destroyTimer = 5f;

    private SpriteRenderer sr;

    /// <summary>
    /// Set the first time the sprite becomes visible, so an object spawned off-screen survives
    /// until it has appeared.
    /// </summary>
    private bool wasVisible;

	// Use this for initialization
	void Start () {

        sr = GetComponent<SpriteRenderer>();

        // Only the Time mode needs setup here. The other two modes are checked in Update and in
        // the contact callbacks.
        switch (method)
        {
            case Method.Time:
                {
                    StartCoroutine(destroyWithDelay());
                    break;
                }
        }
    }
	
	// Update is called once per frame
	void Update () {

        // OnExitScreen destroys once the sprite, seen at least once, is not visible to any camera.
        if(method == Method.OnExitScreen)
        {
            if (sr.isVisible)
            {
                wasVisible = true;
            }
            else if (wasVisible)
            {
                killObject();
            }
        }
	}

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (method == Method.OnCollision)
        {
            // Tags are compared by exact string equality.
            foreach(var tag in objectTagsCollision)
            {
                if (tag == coll.gameObject.tag)
                {
                    killObject();
                }
            }
        }

    }

    /// <summary>
    /// Repeats the tag test for trigger colliders, so either kind of contact destroys the object.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        if(method == Method.OnCollision)
        {
            foreach(var tag in objectTagsCollision)
            {
                if(tag == coll.tag)
                {
                    killObject();
                }
            }
        }
    }

    IEnumerator destroyWithDelay()
    {
        yield return new WaitForSeconds(destroyTimer);
        killObject();

    }

    void killObject()
    {
        Destroy(this.gameObject);
    }
}
