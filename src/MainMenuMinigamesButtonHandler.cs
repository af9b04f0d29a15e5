/*
 * Makes the minigames button on this object clickable only once the save reports a completed level
 * in world 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainMenuMinigamesButtonHandler : MonoBehaviour {

    private Button minigamesButton;

	// Use this for initialization
	void Start () {
        minigamesButton = GetComponent<Button>();
        minigamesButton.interactable = SaveControllerSingleton.Instance.isAnyLevelInWorldCompleted(0);
    }
}
