/*
 * Competitive minigame button built on SelectionScreenButtonBase. It counts as unlocked when any
 * level in world worldIdUnlocker is opened. Locked buttons get the disabled sprite in Start, and
 * loadCompetitive ignores them. Selecting the button stores its LevelId as the shared highlight
 * and raises changedWorldAction with the unlock state and world id. Loading starts the exit
 * transition once and loads sceneName after the transition's duration.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Com.LuisPedroFonseca.ProCamera2D;

public class MinigamesSelectionCompetetivesButtonHandler : SelectionScreenButtonBase {

    public int worldIdUnlocker;
    public string sceneName;

    private bool exitTransitionStarted;
    private float onExitFadeDuration;

    Image buttonImg;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    /// <summary>
    /// Applies the deselect behaviour whenever the object is disabled, for example when its world
    /// panel is hidden after a slide.
    /// </summary>
    private void OnDisable()
    {
        onDeselectBehaviour();
    }

    protected override void Start ()
    {
        base.Start();

        if (!isButtonUnlocked(worldIdUnlocker))
        {
            buttonImage.sprite = prefContainer.disabledButtonImg;
        }

        onExitFadeDuration = ProCamera2DTransitionsFX.Instance.DurationExit;
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);

        MinigamesLevelSelectionHandler.highlightedLevelId = LevelId;

        if (changedWorldAction != null)
        {
            changedWorldAction(isButtonUnlocked(worldIdUnlocker), worldIdUnlocker);
        }
    }

    private bool isButtonUnlocked(int w)
    {
        return (SaveControllerSingleton.Instance.isAnyLevelInWorldOpened(w));
    }

    public void loadCompetitive()
    {
        if (!isButtonUnlocked(worldIdUnlocker)) return;

        if(exitTransitionStarted == false)
        {
            ProCamera2DTransitionsFX.Instance.TransitionExit();
            exitTransitionStarted = true;
            StartCoroutine(loadAfterTransition());
        }
    }

    private IEnumerator loadAfterTransition()
    {
        yield return new WaitForSeconds(onExitFadeDuration);
        LoadingSceneController.LoadScene(sceneName);
    }
}
