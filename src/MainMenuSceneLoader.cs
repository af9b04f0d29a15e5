/*
 * Drives the main menu's scene changes. Each entry point runs only while the shared
 * enteredTransition flag is unset, then sets it. It disables the NX input module and starts the
 * ProCamera2D exit transition. A coroutine then waits the exit duration before asking
 * LoadingSceneController to load the target. The story button chooses its target from save data,
 * while minigames and instructions have fixed targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;

public class MainMenuSceneLoader : MonoBehaviour {

    public LevelProgressionContainer levelProgressionContainer;
    public string instructionsSceneName = "5TutorialScreen";
    public int firstWorldId;
    public int firstLevelId;

    private LoadingType loadType;
    private float transitionExitDuration;
    /// <summary>
    /// Set when any transition begins and never cleared here, so further presses during the fade
    /// are ignored.
    /// </summary>
    private bool enteredTransition;

    private NXInputModule nxModule;

    private void Start()
    {
        if (!Debug.isDebugBuild)
        {
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = false;
        }

        Application.targetFrameRate = 60;

        // Cached here so the load coroutines wait exactly as long as the configured exit fade.
        transitionExitDuration = ProCamera2DTransitionsFX.Instance.DurationExit;
        nxModule = GetComponent<InputController>().inputScheme;
    }

    public void runStoryLine()
    {
        if (enteredTransition) return;
        nxModule.disableInput();

        enteredTransition = true;
        SaveControllerSingleton.Instance.getLatestWorld((int)ObjectivesCount.LEVELS_UNLOCKED_SP);

        // When no level in the first world has been opened, the container is pointed at
        // firstWorldId and firstLevelId and that level loads directly; otherwise the level
        // selection screen loads.
        if (!SaveControllerSingleton.Instance.isAnyLevelInWorldOpened(firstWorldId))
        {
            levelProgressionContainer.setWorldAndLevelId(firstWorldId, firstLevelId,false);
            loadType = LoadingType.ActualLevel;

            ProCamera2DTransitionsFX.Instance.TransitionExit();
            StartCoroutine(loadScreen(loadType));
        }
        else
        {
            loadType = LoadingType.LevelSelectionScreen;

            ProCamera2DTransitionsFX.Instance.TransitionExit();
            StartCoroutine(loadScreen(loadType));
        }
    }

    public void runMinigamesButtonAction()
    {
        if (!enteredTransition)
        {
            // Resets the static highlight so the minigames screen starts on world 0 with its first
            // button selected.
            MinigamesLevelSelectionHandler.highlightedLevelId = 0;
            MinigamesLevelSelectionHandler.highlightedWorldId = 0;      
                
                nxModule.disableInput();

                enteredTransition = true;
                loadType = LoadingType.MinigamesSelectionScreen;

                ProCamera2DTransitionsFX.Instance.TransitionExit();
                StartCoroutine(loadScreen(loadType));               
        }
    }

    public void loadInstructionsScreen()
    {
        if (!enteredTransition)
        {
            nxModule.disableInput();

            enteredTransition = true;

            ProCamera2DTransitionsFX.Instance.TransitionExit();
            StartCoroutine(loadScreen(instructionsSceneName));
        }
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    private IEnumerator loadScreen(LoadingType type)
    {
        yield return new WaitForSeconds(transitionExitDuration);
        LoadingSceneController.LoadScene(loadType);
    }

    private IEnumerator loadScreen(string sceneName)
    {
        yield return new WaitForSeconds(transitionExitDuration);
        LoadingSceneController.LoadScene(sceneName);
    }
}
