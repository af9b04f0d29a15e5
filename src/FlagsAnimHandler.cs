/*
 * Starts the flag's Animator on the dual-color or multicolor state at Start, using animDelay as
 * the normalized start time on layer 0, so neighbouring flags can wave out of step.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlagsAnimHandler : MonoBehaviour
{
    public float animDelay = 0f;
    private Animator flagAnim;

    public FlagsAnimType animType = FlagsAnimType.MultiColor;
    public enum FlagsAnimType
    {
        MultiColor = 1,
        DualColor
    }

    void Start()
    {
        flagAnim = GetComponent<Animator>();

        switch (animType)
        {
            case FlagsAnimType.DualColor:
                flagAnim.Play("FlagsDualColorAnimation", 0, animDelay);
                break;
            case FlagsAnimType.MultiColor:
                flagAnim.Play("FlagsMulticolorAnimation", 0, animDelay);
                break;
        }
    }
}
