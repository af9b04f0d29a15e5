/*
 * Hides the in-game menu until startMatchAction starts the match, hides this button and shows the
 * menu again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DeatmatchUIStartMatchButton : MonoBehaviour {
    DeathmatchController controller;
    GameObject ingameMenu;
	// Use this for initialization
	void Start () {
        // FindGameObjectWithTag finds only active objects, so the menu must be active when this
        // Start runs.
        ingameMenu = GameObject.FindGameObjectWithTag("IngameMenu");
        controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<DeathmatchController>();
        ingameMenu.SetActive(false);
	}
	
    public void startMatchAction() {
        controller.startMatch();
        gameObject.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        ingameMenu.SetActive(true);
    }
}
