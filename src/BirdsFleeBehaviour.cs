/*
 * A bird idles in a grounded or sleeping animation until activate is called, then flies off in a
 * random upward direction and destroys itself after a countdown. Start picks the direction, the
 * travel duration and the animation phase, and adds birdsFlee to the activateBirds delegate, so
 * activate needs Start to have run first. Birds set to SleepingNonAwakable ignore activation
 * entirely.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

public class BirdsFleeBehaviour : ITriggeredBehaviour
{
    [Header("Animation parameters")]
    public BirdAnimationType animationType;
    public bool randomised = false;
    public enum BirdAnimationType
    {
        WhiteShort,
        WhiteLong,
        BlackShort,
        BlackLong,
        SleepingAwakable,
        SleepingNonAwakable
    }
    
    [Header("Birds travel parameters")]
    public float minFleeTime;
    public float maxFleeTime;
    public float distanceToTravel;
    
    [Header("")]
    public float timeToLive;
    /// <summary>
    /// Normalized start point in the clip, from 0 to 1, so birds sharing one controller don't
    /// animate in step.
    /// </summary>
    private float animationOffset;
    
    private Vector3 fleeDirection;
    private float fleeSpeed;

    private Action activateBirds;

    private Animator birdsAnimator;
    
    public override void activate()
    {
        if (animationType == BirdAnimationType.SleepingNonAwakable)
        {
            return;
        }

        activated = true;

        // Zero counts as unset and becomes five seconds; otherwise Update would destroy the bird
        // on the first frame after activation.
        if (timeToLive == 0)
        {
            timeToLive = 5f;
        }
        activateBirds();
    }

    void Start ()
    {
        activated = false;
        // X in -0.5..0.5 and Y in 0.5..0.8 before normalizing, so the bird always heads upward, at
        // most 45 degrees off vertical.
        fleeDirection = Vector3.Normalize(new Vector3(UnityEngine.Random.Range(-.5f, .5f), 
            UnityEngine.Random.Range(.5f, .8f)));
        // This value is the DOMove duration in seconds; Abs turns negative inspector values
        // positive.
        fleeSpeed = UnityEngine.Random.Range(Mathf.Abs(minFleeTime),Mathf.Abs(maxFleeTime));
        
        activateBirds += birdsFlee;
        birdsAnimator = GetComponent<Animator>();

        animationOffset = UnityEngine.Random.Range(0f, 1f);
        changeAnimation();
    }
    
    void Update ()
    {
        if (activated)
        {
            timeToLive -= Time.deltaTime;
        }

        if (activated && timeToLive <= 0)
        {
            Destroy(gameObject);
        }
    }

    void birdsFlee()
    {
        transform.up = fleeDirection;

        // SleepingAwakable shares the black flee trigger; SleepingNonAwakable never reaches here
        // because activate returns early.
        if (animationType == BirdAnimationType.BlackLong 
            || animationType == BirdAnimationType.BlackShort
            || animationType == BirdAnimationType.SleepingAwakable)
        {
            birdsAnimator.SetTrigger("blackFlee");
        }
        if (animationType == BirdAnimationType.WhiteLong 
            || animationType == BirdAnimationType.WhiteShort)
        {
            birdsAnimator.SetTrigger("whiteFlee");
        }
        // Tweens distanceToTravel units along fleeDirection over fleeSpeed seconds.
        transform.DOMove(transform.position + fleeDirection * distanceToTravel, fleeSpeed);
    }

    void changeAnimation()
    {
        if (animationType == BirdAnimationType.SleepingNonAwakable)
        {
            birdsAnimator.Play("BlackSleeping", 0, animationOffset);
            randomised = false;
            return;
        }
        
        if (randomised)
        {
            // Random.Range with ints excludes the maximum, and Length - 1 is 5, so results run 0
            // to 4: any type except SleepingNonAwakable.
            animationType = (BirdAnimationType)UnityEngine.Random.Range(0, 
                Enum.GetValues(typeof(BirdAnimationType)).Length - 1);
        }

        switch (animationType)
        {
            case BirdAnimationType.BlackLong:
                birdsAnimator.Play("BlackGroundedLong", 0, animationOffset);
                break;
            case BirdAnimationType.WhiteLong:
                birdsAnimator.Play("WhiteGroundedLong", 0, animationOffset);
                break;
            case BirdAnimationType.BlackShort:
                birdsAnimator.Play("BlackGroundedShort", 0, animationOffset);
                break;
            case BirdAnimationType.WhiteShort:
                birdsAnimator.Play("WhiteGroundedShort", 0, animationOffset);
                break;
            case BirdAnimationType.SleepingAwakable:
                birdsAnimator.Play("BlackSleeping", 0, animationOffset);
                break;
        }
    }
}
