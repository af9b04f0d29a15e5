/*
 * Turns each listed behaviour off when the IngameMenuController reports a pause and back on when
 * it reports an unpause.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisableComponentsOnPause : MonoBehaviour {

    public List<MonoBehaviour> componentsToDisable;

    private IngameMenuController ingameMenu;

	// Use this for initialization
	void Start () {

        // Subscribes only when the IngameMenu object carries an IngameMenuController. Without one,
        // the listed components keep whatever state they have.
        if(GameObject.FindGameObjectWithTag("IngameMenu").
            GetComponent<IngameMenuController>() != null)
        {
            ingameMenu = GameObject.FindGameObjectWithTag("IngameMenu").
                GetComponent<IngameMenuController>();

            ingameMenu.pauseEvent += handleComponents;
        }
	}

    void handleComponents(bool paused)
    {
        foreach(var comp in componentsToDisable)
        {
            comp.enabled = !paused;
        }
    }
	
}
