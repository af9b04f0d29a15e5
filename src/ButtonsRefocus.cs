using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Keeps something selected for mouse and gamepad use, and keeps ButtonUpdate styles in step with
/// selection.
/// </summary>
public class ButtonsRefocus : MonoBehaviour {

    public GameObject currentSelected;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Make objects, that keep last state of button, unselectable. Otherwise use mouse to click on button and it will focus itself
        if (EventSystem.current.currentSelectedGameObject != currentSelected && currentSelected != null && currentSelected.GetComponent<ButtonUpdate>())
        {
            // Restyles the previous selection as unselected when focus moves.
            currentSelected.GetComponent<ButtonUpdate>().Refresh(false, false);
        }

        if (EventSystem.current.currentSelectedGameObject == null)
        {
            // Restores the last selection when a click clears it.
            EventSystem.current.SetSelectedGameObject(currentSelected);
        }

        currentSelected = EventSystem.current.currentSelectedGameObject;
        if(currentSelected != null && currentSelected.GetComponent<ButtonUpdate>())
        {
            currentSelected.GetComponent<ButtonUpdate>().Refresh(true, false);
        }
    }
}
