/*
 * Runs the in-game pause menu. A coroutine chosen by game mode polls the pause and back buttons
 * every frame and toggles Time.timeScale between 0 and 1, the paused flag and pauseEvent together.
 * Update copies paused onto the menu canvas. Button handlers swap between the main and sound
 * panels. Exit and restart play the camera exit transition, wait its length in real time, then
 * load a scene. preventFromOpen and allowOpen control Pause and CanBeOpened.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Com.LuisPedroFonseca.ProCamera2D;

public class IngameMenuController : MonoBehaviour {

	public delegate void PauseMenuDelegate(bool paused);

	/// <summary>
	/// Receives the new paused state when the polling coroutines or ContinueButtonAction open or
	/// close the menu; Pause() does not raise it.
	/// </summary>
	public event PauseMenuDelegate pauseEvent;

	public GameObject MenuCanvas;
	public GameObject mainPanel;
	public GameObject soundPanel;

	/// <summary>
	/// Optional callback, run after the sound panel has been closed.
	/// </summary>
	public System.Action closeSoundSettingsMenuAction;

	public AudioClip openMenuSound;
	public AudioClip closeMenuSound;

	public EPlayerButtons ingameMenuButton = EPlayerButtons.Pause;
	public EPlayerButtons alternateCloseMenuButton = EPlayerButtons.Back;


	private ObjectiveBase levelChangeController;
    private GameModeTypePicker gameType;
	/// <summary>
	/// Length of the exit transition, read in Start; the quit coroutines wait this long.
	/// </summary>
	private float exitFadeTime;
	/// <summary>
	/// Set once an exit or restart starts, so further presses do not start a second transition;
	/// nothing here resets it.
	/// </summary>
	private bool fadeStarted;
	private NXInputModule inputModule;
	/// <summary>
	/// True while the sound panel is open; the pause button then returns to the main panel instead
	/// of toggling the menu.
	/// </summary>
	private bool soundsettingsSubmenuActive;
	private bool preventedOpen = false;

	/// <summary>
	/// Static, so every instance shares the last controller assigned in initIngameMenu.
	/// </summary>
	private static InputController inputController;

	public bool paused
	{
		get; 
		private set;
	}

	// Use this for initialization
	void Start () {
		if(!inputModule) {
			// The input module is later needed by NXopenControllersApplet.
			inputModule = GameObject.FindGameObjectWithTag("GameController").GetComponent<InputController>().inputScheme;
		}
		initIngameMenu();
		// Requires a ProCamera2DTransitionsFX instance in the scene.
		exitFadeTime = ProCamera2DTransitionsFX.Instance.DurationExit;
	}

	void OnEnable() {
		// Each time the component is enabled, the menu opens on the main panel rather than the
		// sound panel.
		soundPanel.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// paused is the single source for the canvas, so code that sets paused also shows or hides
		// the menu on the next frame.
		MenuCanvas.SetActive(paused);
	}

	public void exitSoundSettingsButtonAction() {
		soundsettingsSubmenuActive = false;
		// Clears the current UI selection before the panels are swapped.
		EventSystem.current.SetSelectedGameObject(null);
		mainPanel.SetActive(true);
		soundPanel.SetActive(false);
		if(closeSoundSettingsMenuAction != null) {
			closeSoundSettingsMenuAction();
		}
	}
	/// <summary>
	/// With no game-mode picker in the scene, exits to level selection. Minigames first reset the
	/// deathmatch and hockey selection boards. Minigame and Laboratory modes exit to minigame
	/// selection. Singleplayer and Coop do nothing here.
	/// </summary>
	public void ExitGameButtonAction() {
        if (gameType == null) {
            if (fadeStarted) {
                return;
            }

            fadeStarted = true;
            ProCamera2DTransitionsFX.Instance.TransitionExit();
            StartCoroutine(quitGameWithFade(LoadingType.LevelSelectionScreen));
        }
        else {
            if (gameType.gameMode == GameModeType.Minigame) {
                DeathmatchController.resetFraGselectionBoard();
                HockeyController.resetGoalsSelectionBoard();
            }

            if (gameType.gameMode == GameModeType.Minigame || gameType.gameMode == GameModeType.Laboratory) {
                if (fadeStarted) {
                    return;
                }

                fadeStarted = true;
                ProCamera2DTransitionsFX.Instance.TransitionExit();
                StartCoroutine(quitGameWithFade(LoadingType.MinigamesSelectionScreen));
            }
        }
	}

	public void openSettingsSubmenu() {
		EventSystem.current.SetSelectedGameObject(null);
		// Hides both panels, leaving the canvas empty.
		mainPanel.SetActive(false);
		soundPanel.SetActive(false);
	}

	public void exitSettingsSubmenu() {
		EventSystem.current.SetSelectedGameObject(null);
		mainPanel.SetActive(true);
		soundPanel.SetActive(false);
	}
	public void enterSoundSettingsButtonAction() {
		soundsettingsSubmenuActive = true;
		EventSystem.current.SetSelectedGameObject(null);
		mainPanel.SetActive(false);
		soundPanel.SetActive(true);
	}

	public void RestartLevelButtonAction() {
		if (fadeStarted) {
			return;
		}

		fadeStarted = true;
		ProCamera2DTransitionsFX.Instance.TransitionExit();
        // Restarts by reloading the active scene by name through the same fade.
        StartCoroutine(quitGameWithFade(SceneManager.GetActiveScene().name));
	}

	public void ContinueButtonAction() {
		// Flips paused. Called from the open menu, this closes it; time resumes and
		// pauseEvent(false) fires in either case.
		paused = !paused;
		Time.timeScale = 1;
		SoundPoolController.instance.playSound(closeMenuSound, false);
		if(pauseEvent != null) {
			pauseEvent(false);
		}
	}

	public void NXopenControllersApplet() {
		inputModule.ForceControllerApplet();
	}

	public bool CanBeOpened() {
		return !preventedOpen;
	}

	/// <summary>
	/// Opens the menu and freezes time, with no sound and no pauseEvent; does nothing while opening
	/// is prevented.
	/// </summary>
	public void Pause() {
		if(preventedOpen) {
			return;
		}
		paused = true;
		Time.timeScale = 0;
	}

	public void preventFromOpen() {
		preventedOpen = true;
	}

	public void allowOpen() {
		preventedOpen = false;
	}

	/// <summary>
	/// Finds the controllers on the GameController-tagged object and the optional
	/// GameModeTypeController, then starts one polling coroutine. Minigame uses
	/// pauseOthersCoroutine; Singleplayer, Coop, Laboratory or a missing picker use
	/// pauseWithExitZoneCoroutine; any other mode starts none.
	/// </summary>
	void initIngameMenu() {
		paused = false;
		soundsettingsSubmenuActive = false;
		MenuCanvas.SetActive(paused);
		inputController = GameObject.FindGameObjectWithTag("GameController").GetComponent<InputController>();
		levelChangeController = GameObject.FindGameObjectWithTag("GameController").GetComponent<ObjectiveBase>();
        if(GameObject.FindGameObjectWithTag("GameModeTypeController")) {
            gameType = GameObject.FindGameObjectWithTag("GameModeTypeController").GetComponent<GameModeTypePicker>();
        }
		

        if (gameType != null) {
            switch (gameType.gameMode) {
                case GameModeType.Singleplayer:
                    StartCoroutine(pauseWithExitZoneCoroutine());
                    break;
                case GameModeType.Coop:
                    StartCoroutine(pauseWithExitZoneCoroutine());
                    break;
                case GameModeType.Minigame:
                    StartCoroutine(pauseOthersCoroutine());
                    break;
                case GameModeType.Laboratory:
                    StartCoroutine(pauseWithExitZoneCoroutine());
                    break;
                default:
                    break;
            }
        }
        else {
            StartCoroutine(pauseWithExitZoneCoroutine());
        }

    }

	/// <summary>
	/// Loops forever, once per frame. Each branch yields, so the checks after it run in a later
	/// frame. The back button only closes the menu while time is frozen. Both buttons are ignored
	/// while levelChangeController reports IsInExitZone, so an ObjectiveBase must be present.
	/// </summary>
	IEnumerator pauseWithExitZoneCoroutine() {
		while(true) {
			if(preventedOpen && inputController.inputScheme.GetButtonDown(ingameMenuButton)) {
				yield return null;
			}
			if(soundsettingsSubmenuActive && inputController.inputScheme.GetButtonDown(ingameMenuButton)) {
				exitSoundSettingsButtonAction();
				yield return null;
			}

			if(inputController.inputScheme.GetButtonDown(alternateCloseMenuButton) && !levelChangeController.IsInExitZone && Time.timeScale == 0) {
				SoundPoolController.instance.playSound(closeMenuSound, false);
				Time.timeScale = 1;
				paused = false;
				if(pauseEvent != null) {
					pauseEvent(paused);
				}
				yield return null;
			}

			if(inputController.inputScheme.GetButtonDown(ingameMenuButton) && !levelChangeController.IsInExitZone) {

				// A timeScale of 0 counts as the open state. A press at 1 plays the open sound and
				// sets 0; the next press plays the close sound and sets 1.
				if(Time.timeScale == 0) {
					SoundPoolController.instance.playSound(closeMenuSound, false);
					Time.timeScale = 1;
					paused = false;
					if(pauseEvent != null) {
						pauseEvent(paused);
					}
				}
				else {
					SoundPoolController.instance.playSound(openMenuSound, false);
					Time.timeScale = 0;
					paused = true;
					if(pauseEvent != null) {
						pauseEvent(paused);
					}
				}
				yield return new WaitForEndOfFrame();
			}
			yield return null;
		}
	}

	/// <summary>
	/// Same loop as pauseWithExitZoneCoroutine, except the pause button ignores the exit zone and
	/// the back-button check is skipped when no ObjectiveBase was found.
	/// </summary>
	IEnumerator pauseOthersCoroutine() {
		while(true) {
			if(preventedOpen && inputController.inputScheme.GetButtonDown(ingameMenuButton)) {
				yield return null;
			}
			if(soundsettingsSubmenuActive && inputController.inputScheme.GetButtonDown(ingameMenuButton)) {
				exitSoundSettingsButtonAction();
				yield return null;
			}
			if(levelChangeController != null && inputController.inputScheme.GetButtonDown(alternateCloseMenuButton) && !levelChangeController.IsInExitZone && Time.timeScale == 0) {
				SoundPoolController.instance.playSound(closeMenuSound, false);
				Time.timeScale = 1;
				paused = false;
				if(pauseEvent != null) {
					pauseEvent(paused);
				}
				yield return null;
			}

			if(inputController.inputScheme.GetButtonDown(ingameMenuButton)) {

				if(Time.timeScale == 0) {
					SoundPoolController.instance.playSound(closeMenuSound, false);
					Time.timeScale = 1;
					paused = false;
					if(pauseEvent != null) {
						pauseEvent(paused);
					}
				}
				else {
					SoundPoolController.instance.playSound(openMenuSound, false);
					Time.timeScale = 0;
					paused = true;
					if(pauseEvent != null) {
						pauseEvent(paused);
					}
				}
				yield return new WaitForEndOfFrame();
			}
			yield return null;
		}
	}

	IEnumerator quitGameWithFade(LoadingType type) {
		// A real-time wait, because timeScale may be 0 here; a scaled wait would never finish.
		yield return new WaitForSecondsRealtime(exitFadeTime);
		// Resets time before loading, so the next scene does not start frozen.
		Time.timeScale = 1;
		LoadingSceneController.LoadScene(type);
		// Also ends the input polling coroutine on this component.
		StopAllCoroutines();
	}

    /// <summary>
    /// Overload taking a scene name, used by RestartLevelButtonAction.
    /// </summary>
    IEnumerator quitGameWithFade(string sceneName) {
        yield return new WaitForSecondsRealtime(exitFadeTime);
        Time.timeScale = 1;
        LoadingSceneController.LoadScene(sceneName);
        StopAllCoroutines();
    }
}
