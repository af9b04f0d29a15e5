/*
 * Moves the transform along the normalised movementDirection at movementSpeed units per second.
 * Movement starts startDelay seconds after Start. When stopAfterSeconds is positive, it stops that
 * many seconds after Start as well. Both timers count from Start, so a stop time shorter than
 * startDelay fires first, and movement then begins and continues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Obsolete("Use ObjectMovingByTransform script")]
public class ObjectConstantMoving : MonoBehaviour {

    public float movementSpeed;

    public float startDelay;

    public Vector3 movementDirection;

    public float stopAfterSeconds = -1;
    
    private bool moving;

    void Start()
    {
        moving = false;
        // A zero vector normalises to zero, which leaves the object still.
        movementDirection = Vector3.Normalize(movementDirection);
        Invoke("startMoving", startDelay);

        if(stopAfterSeconds > 0)
        {
            StartCoroutine(waitForWaterStop());
        }
    }

	void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the speed stays per
        // second.
        if(moving)
            transform.position +=
                movementDirection * movementSpeed * Time.deltaTime;
    }

    void startMoving()
    {
        moving = true;
    }

    IEnumerator waitForWaterStop()
    {
        yield return new WaitForSeconds(stopAfterSeconds);
        moving = false;
    }
}
