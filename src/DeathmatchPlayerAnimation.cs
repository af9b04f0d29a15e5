/*
 * Drives one player's animation by keeping exactly one of four state objects active. Contact with
 * the table switches to the war state, and leaving contact returns to idle after
 * animationWarTimeDelay. Once the controller reports a TV down, each frame shows lost if this
 * player's TV fell or it was a draw, and won otherwise. Handlers are added in OnEnable and removed
 * in OnDisable in matching pairs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathMatchPlayerAnimation : MonoBehaviour
{
    //Have 1 instance for each player on Deathmatch
    public GameObject idleState;
    public GameObject warState;
    public GameObject wonState;
    public GameObject lostState;

    public DeathmMatchTableCollisionHandler tableCollider;
    public float animationWarTimeDelay;

    public PlayerColorEnum playerColor;

    DeathmatchController controller;

    bool onWarState;

    void OnEnable()
    {
        tableCollider.OnCollisionAction += crashAnimation;
        tableCollider.OnCollisionExitAction += crashAnimationExit;
        enableAnimation(idleState);
        onWarState = false;
    }
    void Start ()
    {
        controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<DeathmatchController>();

    }
    void OnDisable()
    {
        tableCollider.OnCollisionAction -= crashAnimation;
        tableCollider.OnCollisionExitAction -= crashAnimationExit;
        
    }
    void Update()
    {
        if (controller.IsAnyTvDown)
        {
            // A draw counts as a loss for both players.
            if (controller.playerColorTvDestroyed == playerColor|| controller.playerColorTvDestroyed ==PlayerColorEnum.NONE)
            {
                enableAnimation(lostState);
                return;
            }
            else enableAnimation(wonState);
        }
    }
    void crashAnimation()
    {
        if (!onWarState)
        {
            onWarState = true;
            enableAnimation(warState);
        }
        // Cancels a pending return to idle, so repeated contacts keep the war state running.
        StopAllCoroutines();
        
    }
    void crashAnimationExit()
    {
        StartCoroutine(delayAnimationCoroutine());
    }
    /// <summary>
    /// Deactivates all four first so only the requested state stays visible.
    /// </summary>
    void enableAnimation(GameObject objectToSet)
    {
        idleState.SetActive(false);
        warState.SetActive(false);
        wonState.SetActive(false);
        lostState.SetActive(false);
        objectToSet.SetActive(true);
    }
    IEnumerator delayAnimationCoroutine()
    {
        yield return new WaitForSeconds(animationWarTimeDelay);
        enableAnimation(idleState);
        onWarState = false;
    }
}
