/*
 * Starts the camera enter transition once, when this object starts.
 */
using UnityEngine;

public class TransitionEnterWithProCamera2D : MonoBehaviour
{
    void Start()
    {
        Com.LuisPedroFonseca.ProCamera2D.ProCamera2DTransitionsFX.Instance.TransitionEnter();
    }
}
