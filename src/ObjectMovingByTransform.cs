using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the object toward an offset from its start position, either back and forth, restarting
/// from the start each loop (notPingPong), or only once (looped false). The waits pause movement
/// and sound.
/// </summary>
public class ObjectMovingByTransform : MonoBehaviour
{
    public float speed = 0f;
    public Vector3 destinationPos = new Vector3();
    public float waitTime;
    public WaitType waitType = WaitType.OnStartOnly;
    public bool looped = true;
    

    private AudioSource movingAudioS;

    public enum WaitType
    {
        OnStartOnly,
        EveryLoop,
        OnStartAndEveryLoop
    }

    private Vector3 startPos;
    private Vector3 currentDest;
    private bool moving = false;
    private bool soundStarted = false;
    public bool notPingPong;

    // Use this for initialization
    void Start()
    {
        moving = true;

        startPos = transform.position;
        // The inspector value is an offset. From here on destinationPos holds the world position,
        // e.g. start (2,0,0) plus offset (0,3,0) gives (2,3,0).
        destinationPos = transform.position + destinationPos; // pridej world souradnice pozice
        currentDest = destinationPos; // po startu jdi k destinaci

        if (waitType == WaitType.OnStartOnly || waitType == WaitType.OnStartAndEveryLoop)
        {
            StartCoroutine(waitForDelay());
        }

        if(GetComponent<AudioSource>() != null)
        {
            movingAudioS = GetComponent<AudioSource>();
            soundStarted = false;
        }
    }

    public void Update()
    {
        if (!moving) // stopne se kdyz se objekt nehybe a dropne zvuk
        {
            if(movingAudioS != null && soundStarted)
            {
                movingAudioS.Stop();
                soundStarted = false;
            }

            return;
        }

        if(movingAudioS != null && !soundStarted) // na zacatku pohybu startuje audio pokud je
        {
            soundStarted = true;
            movingAudioS.Play();
        }

        // jestli je plosina loopla (true) tak se pohybuje normalne
        if (looped)
        {
            transform.position = Vector3.MoveTowards(transform.position, currentDest, Time.deltaTime * speed);

            // The exact Vector3 equality holds because MoveTowards lands exactly on the target
            // once the remaining distance is within one step.
            if (transform.position == destinationPos)
            {
                if (!notPingPong)
                {
                    currentDest = startPos;

                    if (waitType == WaitType.EveryLoop || waitType == WaitType.OnStartAndEveryLoop)
                    {
                        StartCoroutine(waitForDelay());
                    }
                } 
                else // jinak se teleportuje
                {
                    // Teleporting to the start means the startPos branch is not hit on the next
                    // frame, so only this branch starts the loop wait.
                    transform.position = startPos;
                    currentDest = destinationPos;

                    if (waitType == WaitType.EveryLoop || waitType == WaitType.OnStartAndEveryLoop)
                    {
                        StartCoroutine(waitForDelay());
                    }
                }
                
            }
            else if (transform.position == startPos)
            {
                currentDest = destinationPos;

                if (waitType == WaitType.EveryLoop || waitType == WaitType.OnStartAndEveryLoop)
                {
                    StartCoroutine(waitForDelay());
                }
            }
        }
        else // pokud ne tak se do objektu dostane jak v TriggeredMoveIntoPosition
        {
            // With looped false, currentDest stays destinationPos, so the object stops there and
            // never returns.
            transform.position = Vector3.MoveTowards(transform.position, currentDest, Time.deltaTime * speed); // jenom jednou dojde na destinaci
        }

    }

    /// <summary>
    /// Each call starts a separate coroutine. Two overlapping waits can set moving back to true
    /// early.
    /// </summary>
    IEnumerator waitForDelay()
    {
        moving = false;
        yield return new WaitForSeconds(waitTime);
        moving = true;
    }

    // Gizmos pro scenu
    void OnDrawGizmos()
    {
        // Once Start has run, in play mode, destinationPos is already a world position.
        Vector3 endPosition = Application.isPlaying ? destinationPos : transform.position + destinationPos;
        Gizmos.DrawLine(transform.position, endPosition);
    }
}
