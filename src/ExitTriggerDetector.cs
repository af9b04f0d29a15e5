/*
 * Reports whether the room has reached the exit, which holds only while every object tagged
 * ExitTrigger with an OnRoomTriggerHandler reports Entered; with no such triggers it holds at
 * once. While it holds, it stops furniture damage, but when the scene's objective is the collect
 * objective, only after that objective is completed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExitTriggerDetector : MonoBehaviour {

	[HideInInspector]
	public bool ReachedExit = false;

    private List<OnRoomTriggerHandler> onRoomExitTriggers;
    private RoomDamageHandler roomDamageHandler;
    private ObjectiveBase collectObjective;

    private void Start(){
        roomDamageHandler = GameObject.FindGameObjectWithTag("Room").GetComponent<RoomDamageHandler>();
        // Triggers without the handler component become null entries here and are removed on the
        // next line.
        onRoomExitTriggers = new List<OnRoomTriggerHandler>(GameObject.FindGameObjectsWithTag("ExitTrigger").Select(e => e.GetComponent<OnRoomTriggerHandler>()));
        onRoomExitTriggers.RemoveAll(e => e == null);
        ReachedExit = false;
        collectObjective = MechanicsHelper.getObjectiveScript() as CollectObjectsObjectiveController;
    }

	private void Update () {

        foreach (OnRoomTriggerHandler item in onRoomExitTriggers)
        {
            if (!item.Entered)
            {
                ReachedExit = false;
                return;
            }
        }

        ReachedExit = true;

        if (collectObjective == null)
        {
            // Retried each frame in case the lookup in Start found nothing; an objective that is
            // not the collect one casts to null, which disables damage directly.
            collectObjective = MechanicsHelper.getObjectiveScript() as CollectObjectsObjectiveController;
        }

        if(ReachedExit)
        {
            if (collectObjective != null)
            {
                if (collectObjective.ObjectiveCompleted)
                {
                    roomDamageHandler.disableFurnitureDamage();
                }
                else
                {
                    return;
                }        
            }else
            {
                roomDamageHandler.disableFurnitureDamage();
            }          
        }

	}

}
