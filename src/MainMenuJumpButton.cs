/*
 * Lets a submenu step back. Each frame it polls the root InputController for the back button. On a
 * press it activates submenuToJump, hides its own object, clears the UI selection and plays the
 * back sound taken from the root's UISoundsContainer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainMenuJumpButton : MonoBehaviour {

    public EPlayerButtons backButton = EPlayerButtons.Back;
    public GameObject submenuToJump;

    protected AudioClip backSound;
    InputController input;

    private void Awake()
    {
        input = transform.root.GetComponent<InputController>();
        backSound = transform.root.GetComponent<UISoundsContainer>().backSound; //assign sound for back change
    }

    private void Update()
    {
        if (input.inputScheme.GetButtonDown(backButton))
        {
            submenuToJump.SetActive(true);
            gameObject.SetActive(false);
            // Clears the selection, which would otherwise still point at an element inside the
            // menu just hidden.
            EventSystem.current.SetSelectedGameObject(null);
            if (backSound != null && SoundPoolController.instance != null)
            {
                SoundPoolController.instance.playSound(backSound); //sound for going back
            }
        }
    }
}
