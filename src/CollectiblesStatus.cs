/*
 * Tracks one collectible. When a collider tagged Room enters its trigger, it marks itself
 * collected, disables its collider, plays the pickup clip and runs a scale-and-fade sequence that
 * ends by hiding both sprites. CollectObjectsObjectiveController polls Collected, and its debug
 * shortcut calls makeCollected directly.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CollectiblesStatus : MonoBehaviour {

    #region Public Members

    public bool Collected { get; private set; }

    [Header("Tweener settings")]
    public float afterCollectEffectDuration;

    public float bubbleScaleTween;

    [Header("Sound")]
    public AudioClip pickupClip;


    #endregion

    #region private members

    private Collider2D thisCollider;
    private SpriteRenderer bubbleSr;
    private SpriteRenderer itemSr;

    private string tagToCollect = "Room";

    #endregion

    private void Start(){
        this.thisCollider = GetComponent<Collider2D>();
        this.bubbleSr = GetComponent<SpriteRenderer>();
        // The item sprite must be on the first child; makeCollected relies on all three
        // references, so it needs Start to have run first.
        this.itemSr = this.transform.GetChild(0).GetComponent<SpriteRenderer>();
    }

    private void Update(){
        
    }

    private void OnTriggerEnter2D(Collider2D coll){
        if ((coll.tag == tagToCollect) && !this.Collected)
        {
            this.makeCollected();
        }
    }

    public void makeCollected(){
        this.Collected = true;
        this.thisCollider.enabled = false;

        if (bubbleScaleTween > 0.0f)
        {
            // The child is scaled by the inverse so its world size stays as before; for example, 2
            // makes the bubble 2 and the item local 0.5, net 1.
            this.bubbleSr.transform.DOScale(bubbleScaleTween, this.afterCollectEffectDuration);
            this.itemSr.transform.DOScale(1.0f / bubbleScaleTween, this.afterCollectEffectDuration);
        }

        SoundPoolController.instance.playSound(this.pickupClip, false);

        StartCoroutine(this.tweenCollectCoroutineFade());
    }

    private IEnumerator tweenCollectCoroutine(){
        
        //wait untill items fades away
        yield return new WaitForSeconds(this.afterCollectEffectDuration * 2.0f);

        this.bubbleSr.enabled = false;
        this.itemSr.enabled = false;
    }

    /// <summary>
    /// With a duration of 1, the fade starts at 0.5 s, the bubble is transparent at 1.0 s, the item
    /// has shrunk and faded at 1.5 s, and tweenCollectCoroutine hides both renderers at 2.5 s.
    /// DOKill stops the inverse scale tween so it cannot run against the shrink.
    /// </summary>
    private IEnumerator tweenCollectCoroutineFade()
    {
        yield return new WaitForSeconds(this.afterCollectEffectDuration / 2.0f);
        this.itemSr.transform.DOKill();
        this.itemSr.transform.DOScale(0.0f, this.afterCollectEffectDuration);
        this.itemSr.DOFade(0.0f, this.afterCollectEffectDuration);
        this.bubbleSr.DOFade(0.0f, this.afterCollectEffectDuration / 2.0f);
        StartCoroutine(this.tweenCollectCoroutine());
    }

}
