/*
 * activate either acts at once or waits activationDelay seconds in a coroutine, after which
 * activateNow reads triggerType as it is at that moment, not as it was when activate was called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Toggles a script on activation. With changeOnActivate the type flips after each toggle, so
/// repeated activations alternate.
/// </summary>
public class TriggerEnableScript : ITriggeredBehaviour {


    public enum TriggerUpdateType
    {
        EnableScript,
        DisableScript
    }
    public TriggerUpdateType triggerType;

    public float activationDelay;

    //custom
    public MonoBehaviour scriptToControll;

    [Tooltip("trigger type se zmeni po aktivaci")]
    public bool changeOnActivate;
	// Use this for initialization
	void Start () {
		
        // Only EnableScript mode touches the target at start; in DisableScript mode it keeps its
        // inspector state.
        if(triggerType == TriggerUpdateType.EnableScript)
        {
            scriptToControll.enabled = false;
        }
	}
	
    //activated from interface
    public override void activate()
    {
        // A zero or negative delay acts in the same frame; any positive delay is measured with
        // WaitForSeconds.
        if (activationDelay <= 0)
        {
            activateNow();
        } else
        {
            // Each call starts its own coroutine, so two activations within the delay both fire,
            // and with changeOnActivate the second reverses the first.
            StartCoroutine(activateWithDelay());
        }
       
    }

    private IEnumerator activateWithDelay()
    {
        yield return new WaitForSeconds(activationDelay);
        activateNow();
    }


    private void activateNow()
    {
        if (triggerType == TriggerUpdateType.DisableScript)
        {
            scriptToControll.enabled = false;
            if (changeOnActivate) triggerType = TriggerUpdateType.EnableScript;
        }
        else
        {
            scriptToControll.enabled = true;
            if (changeOnActivate) triggerType = TriggerUpdateType.DisableScript;
        }
    }
}
