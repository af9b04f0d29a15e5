/*
 * Each frame, once the deathmatch controller reports a TV down, stops the assigned script's
 * coroutines and disables it.
 */
using UnityEngine;

public class DeathMatchDisableScriptOnFrag : MonoBehaviour {

    public MonoBehaviour scriptToDisable;

    DeathmatchController controller;

    void Start ()
    {
        controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<DeathmatchController>();
    }
    void Update ()
    {
        if (controller.IsAnyTvDown)
        {
            scriptToDisable.StopAllCoroutines();
            scriptToDisable.enabled = false;
        }
    }
}
