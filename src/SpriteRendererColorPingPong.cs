/*
 * Fades a SpriteRenderer back and forth between color1 and color2. With a fixed duration, a
 * DOTween sequence does the round trip, looping when infinite. With randomDurationRange, each leg
 * gets a fresh duration from minDuration..maxDuration, and a chain of coroutines starts the next
 * leg when the current one should end.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteRendererColorPingPong : MonoBehaviour
{
    public Color color1 = Color.white;
    public Color color2 = Color.white;
    public float durationOfTween;
    public bool infinite = true;

    [Header("Randomise duration")]
    public bool randomDurationRange = false;
    public float minDuration;
    public float maxDuration;
    /// <summary>
    /// Duration of the current random leg; changeColor waits this long before drawing the next one.
    /// </summary>
    private float t;
    private SpriteRenderer sr;

    // Use this for initialization
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();

        if (randomDurationRange)
        {
            t = getRandomDuration();
            
            sr.color = color1;
            sr.DOColor(color2, t);

            StartCoroutine(changeColor(color2));
        }
        else
        {
            sr.color = color1;

            var seq = DOTween.Sequence();
            seq.Append(sr.DOColor(color2, durationOfTween));
            seq.Append(sr.DOColor(color1, durationOfTween));

            if (infinite)
            {
                seq.SetLoops(-1);
            }
        }
    }

    float getRandomDuration()
    {
        return Random.Range(minDuration, maxDuration);
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// prevCol is the color just faded toward; each run fades back the other way and schedules
    /// itself again. If color1 equals color2, the first branch always matches.
    /// </summary>
    IEnumerator changeColor(Color prevCol)
    {        
        yield return new WaitForSeconds(t);

        t = getRandomDuration();
        if (prevCol == color1)
        {
            sr.DOColor(color2, t);
            StartCoroutine(changeColor(color2));
        }
        else if (prevCol == color2)
        {
            sr.DOColor(color1, t);
            StartCoroutine(changeColor(color1));
        }
    }
}
