/*
 * Listens for either of two back buttons and, on the first press, plays the back sound, starts the
 * camera exit transition and loads the main menu after the transition's exit duration. The
 * transitionStarted flag stops later presses from starting a second transition or coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Goes "back" in screen where its used. This works with onStartBehaviourSplitScreen
/// </summary>
public class BackToMainMenuBehaviour : MonoBehaviour {
	public EPlayerButtons backToMainMenu;
    public EPlayerButtons alternateBackToMainMenu = EPlayerButtons.Back;
	public UISoundsContainer soundContainer;
	InputController input;
    bool transitionStarted;
    /// <summary>
    /// Cached in Start so the coroutine waits exactly as long as the exit effect is set to last.
    /// </summary>
    float onTransitionExitDuration;
    // Use this for initialization
    void Start () {
		input = GameObject.FindGameObjectWithTag("GameController").GetComponent<InputController> ();
        onTransitionExitDuration = ProCamera2DTransitionsFX.Instance.DurationExit;
    }

    void Update()
    {
        if (input.inputScheme.GetButtonDown(backToMainMenu) || input.inputScheme.GetButtonDown(alternateBackToMainMenu))
        {
            if (!transitionStarted)
            {
                transitionStarted = true;
                if (soundContainer.backSound != null && SoundPoolController.instance != null)
                {
                    SoundPoolController.instance.playSound(soundContainer.backSound);
                }
                ProCamera2DTransitionsFX.Instance.TransitionExit();
                StartCoroutine(waitForTransitionEnd());
            }
        }
    }

    /// <summary>
    /// Delays the scene load by the exit duration read in Start; WaitForSeconds counts scaled game
    /// time.
    /// </summary>
    IEnumerator waitForTransitionEnd()
    {
        yield return new WaitForSeconds(onTransitionExitDuration);
        LoadingSceneController.LoadScene(LoadingType.MainMenu);
    }
}
