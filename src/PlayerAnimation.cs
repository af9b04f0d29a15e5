/*
 * Switches the player's face between a standard and a pushing look based on 2D contact with
 * objects tagged "Room". The collision callbacks set a private state, and Update applies that
 * state every frame by toggling the two face objects. While pushing with movement input, Update
 * also swings an optional accessory transform. Leaving contact starts a delayed return to the
 * standard face, and new pushes are blocked until it finishes.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PlayerAnimation : MonoBehaviour
{
    [Tooltip("Фэйс, когда не бьет головой здание")]
    public GameObject standartFace;
    [Tooltip("Фэйс, когда бьет головой здание")]
    public GameObject pushingFace;
    public Transform objectToPingPong;
    public float pingPongAngle;
    public float pingPongSpeed;

    private enum AnimationState
    {
        standart, pushing
    }
    [HideInInspector]
    private AnimationState animationState;

    private float pt;
    private float et;
    private bool canPush;

    private Quaternion startAccesoriesRotation;

    public float exitTime = .5f;

    private PlayerMovement movement;

    private Animator idleAnim;

    void Awake()
    {
        animationState = AnimationState.standart;

        et = exitTime;

        canPush = true;

        if (objectToPingPong != null)
        {
            startAccesoriesRotation = objectToPingPong.rotation;
        }

        // standartFace must be assigned. Its child Animator is disabled at start and is only
        // turned on the first time a push ends.
        if (standartFace.GetComponentInChildren<Animator>() != null)
        {
            idleAnim = standartFace.GetComponentInChildren<Animator>();
            idleAnim.enabled = false;
        }
    }

    void Start()
    {
        movement = GetComponent<PlayerMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        checkAnimationState();
    }

    private void checkAnimationState()
    {
        switch (animationState)
        {
            case (AnimationState.pushing):
                if (objectToPingPong != null && movement.IsInputFromMovement)
                {
                    // The angle follows a sine wave about the back axis between -pingPongAngle and
                    // +pingPongAngle, making pingPongSpeed cycles per second. For example, a speed
                    // of 2 gives a 0.5 s period.
                    objectToPingPong.rotation = Quaternion.AngleAxis(
                        pingPongAngle * Mathf.Sin(Time.time * Mathf.PI * 2 * pingPongSpeed),
                        Vector3.back);
                }

                standartFace.SetActive(false);
                pushingFace.SetActive(true);
                break;

            case (AnimationState.standart):
                if (objectToPingPong != null)
                {
                    // Restores the rotation captured in Awake, so the accessory does not stay
                    // tilted after pushing.
                    objectToPingPong.rotation = startAccesoriesRotation;
                }
                standartFace.SetActive(true);
                pushingFace.SetActive(false);
                break;
        }
    }

    private void OnCollisionStay2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Room" && animationState == AnimationState.standart && canPush)
        {
            animationState = AnimationState.pushing;
        }
    }

    private void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Room" && canPush  
            && animationState == AnimationState.pushing)
        {
            if (idleAnim != null)
            {
                if (!idleAnim.enabled)
                {
                    idleAnim.enabled = true;
                }
            }
            // Blocks OnCollisionStay2D from re-entering pushing during the wait, so the pushing
            // face stays for exitTime seconds before reverting.
            canPush = false;
            StartCoroutine(waitForPushFace());
        }
    }

    IEnumerator waitForPushFace()
    {
        yield return new WaitForSeconds(exitTime);
        canPush = true;
        animationState = AnimationState.standart;
    }
}
