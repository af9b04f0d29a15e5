/*
 * Turns the NX input module off 0.05 seconds after Start. It turns it back on once the ProCamera2D
 * exit transition's DurationExit has passed, also counted from Start. A DurationExit under 0.05
 * lets the enable run before the disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Com.LuisPedroFonseca.ProCamera2D.ProCamera2DTransitionsFX))]
public class TransitionDisableInput : MonoBehaviour {
    public NXInputModule nxInputModule;
    // Use this for initialization
	void Start () {

        Invoke("disableInput", 0.05f);

        StartCoroutine(enableInutEnumerator());
	}

    IEnumerator enableInutEnumerator()
    {
        yield return new WaitForSeconds(Com.LuisPedroFonseca.ProCamera2D.ProCamera2DTransitionsFX.Instance.DurationExit);

        nxInputModule.enableInput();
    }

    void disableInput()
    {
        nxInputModule.disableInput();
    }

}
