/*
 * Fades sprite renderers to transparent when activated and can then destroy the object. Awake
 * collects either this object's and all descendants' renderers or, with onlyChildrens, only those
 * of direct children, and enables them. activate starts one Fade coroutine per renderer, each
 * lowering alpha by fadeoutSpeed per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggeredFadeoutSprite : ITriggeredBehaviour {

    [Tooltip("fadeuje pouze childy, destroy se zachova u rodice")]
    public bool onlyChildrens;

    public bool destroyObjectOnFade;

    public float fadeoutSpeed = 0.05f;

    private List<SpriteRenderer> renderers;

    void Awake()
    {
        // This object needs its own SpriteRenderer, even when only the children fade.
        GetComponent<SpriteRenderer>().enabled = true;


        if (!onlyChildrens)
        {
            renderers = new List<SpriteRenderer>(GetComponentsInChildren<SpriteRenderer>());
            
        } else
        {
            renderers = new List<SpriteRenderer>();
            foreach (Transform child in transform)
            {
                renderers.Add(child.GetComponent<SpriteRenderer>());
            }
            // Children without a SpriteRenderer add null entries, dropped here.
            renderers.RemoveAll(e => e == null);
        }

        foreach (var centerR in renderers)
        {
            centerR.enabled = true;
        }
    }


    public override void activate() {
        foreach(var r in renderers)
        {
            StartCoroutine(Fade(r));
        }
    }

    IEnumerator Fade (SpriteRenderer sr)
    {
        Color c = sr.color;
        // Alpha restarts at 1 whatever the current value is; with 0.05 it steps 1, 0.95 and so on
        // for about 21 frames. Float steps can stop just above zero, so alpha is set to exactly 0
        // afterwards.
        for (float alpha = 1f; alpha >= 0; alpha -= fadeoutSpeed)
        {
            c = sr.color;
            c.a = alpha;
            sr.color = c;
            yield return null;
        }
        c.a = 0;
        sr.color = c;
        // Every renderer's coroutine reaches this point; the first to finish destroys the object,
        // and OnDestroy stops the rest.
        if(destroyObjectOnFade)
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }
}
