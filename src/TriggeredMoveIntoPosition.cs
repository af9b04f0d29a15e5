/*
 * Once activated, moves the object toward its start position plus positionToMove at moveSpeed
 * units per second and stops on arrival. If an AudioSource is present, it starts playing
 * soundDelay seconds after movement first begins, and it is stopped on every frame the object is
 * not moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggeredMoveIntoPosition : ITriggeredBehaviour {

    public Vector3 positionToMove;
    public float moveSpeed;
    public bool moving;
    public float soundDelay;

    private Vector3 destinationPosition;
    private AudioSource audios;
    private bool soundTriggered;

    // Use this for initialization
    void Start ()
    {
        if(GetComponent<AudioSource>() != null)
        {
            audios = GetComponent<AudioSource>();
        }
        moving = false;
        soundTriggered = false;
        // The offset becomes a world target once, at start, while the gizmo draws from the current
        // position, so after moving the gizmo no longer points at this target.
        destinationPosition = transform.position + positionToMove;
    }
	
	// Update is called once per frame
	void Update () {

        // MoveTowards lands exactly on the target when the step covers the remaining distance, so
        // this ends the motion. An activation after arrival is cancelled here before any move.
        if (transform.position == destinationPosition)
        {
            moving = false;
        }
        if (moving)
        {
            if(audios && !soundTriggered)
            {
                soundTriggered = true;
                // soundTriggered is reset only in Start, so the sound is started at most once.
                StartCoroutine(delaySound());
            }

            transform.position = Vector3.MoveTowards(transform.position,
                                                     destinationPosition,
                                                     moveSpeed * Time.deltaTime);
        } else
        {
            // Stop runs on every idle frame, including before activation.
            if(audios)
                audios.Stop();
        }
        
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawLine(transform.position, transform.position + positionToMove);
    }

    public override void activate()
    {
        moving = true;
    }

    IEnumerator delaySound()
    {
        yield return new WaitForSeconds(soundDelay);
        audios.Play();
    }
}
