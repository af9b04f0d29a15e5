/*
 * Hides gameObjectsToActivate at start and shows them on activate; with deactivateOnTime they are
 * hidden again after deactivationTime seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerEnableGameObject : ITriggeredBehaviour {

    public bool deactivateOnTime;
    public float deactivationTime;
    public List<GameObject> gameObjectsToActivate;

    public override void activate()
    {
        foreach (var o in gameObjectsToActivate)
        {
            o.SetActive(true);
        }
        if (deactivateOnTime)
        {
            // Invoke finds the method by name, and each activation schedules its own hide.
            Invoke("deactivateObjects", deactivationTime);
        }
    }

	void Start () {
        deactivateObjects();
	}

    void deactivateObjects()
    {
        foreach (var o in gameObjectsToActivate)
        {
            o.SetActive(false);
        }
    }
}
