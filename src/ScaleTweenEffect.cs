/*
 * Pulses an object's scale with a DOTween sequence: it scales by scaleSize over timeToScale
 * seconds, then back to the starting scale over the same time, repeating when looped.
 */
using DG.Tweening;
using UnityEngine;

public class ScaleTweenEffect : MonoBehaviour {
    public float scaleSize;
    public float timeToScale;

    public bool looped = true;
    
    // Use this for initialization
    void Start () 
    {
        var targetScale = new Vector3(transform.localScale.x * scaleSize, 
            transform.localScale.y * scaleSize, 
            transform.localScale.z * scaleSize);
        var initialScale = transform.localScale;

        var seq = DOTween.Sequence();
        
        seq.Append(transform.DOScale(targetScale, timeToScale));
        seq.Append(transform.DOScale(initialScale, timeToScale));
        
        if (looped)
        {
            // A loop count of -1 makes DOTween repeat the sequence indefinitely.
            seq.SetLoops(-1);
        }
	}
}
