/*
 * Hides the frag-selection screen if a limit was already chosen, otherwise shows it until
 * startMatch starts the match through the controller.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DeathmatchUIFragScreenHandler : MonoBehaviour {
    DeathmatchController controller;

    public void Start() {
        controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<DeathmatchController>();
        if (DeathmatchController.fragsSelected) {
            gameObject.SetActive(false);
        } else {
            gameObject.SetActive(true);
        }
    }

    public void startMatch() {
        controller.startMatch();
        gameObject.SetActive(false);
        // Clears the UI selection, which still pointed into the hidden screen.
        EventSystem.current.SetSelectedGameObject(null);
    }
    
}
