/*
 * Laboratory minigame button built on SelectionScreenButtonBase. Start compares saved progress
 * points with the points needed for minigameSceneName. That threshold comes from the root's
 * MinigamesSelectionLaboratoryPointsController unless testingMode keeps the inspector value. Start
 * then sets levelUnlocked and the sprite. Selecting the button stores LevelId as the shared
 * highlight and raises changedWorldAction with the unlock state and required points. loadMinigame
 * starts the exit transition once and loads the scene after its duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Com.LuisPedroFonseca.ProCamera2D;

public class MinigamesSelectionLaboratoryButtonHandler : SelectionScreenButtonBase {

    public bool levelUnlocked { get; private set; }

    private MinigamesSelectionLaboratoryPointsController laboratoryPointsData;
    Image buttonImg;
    public bool testingMode;
    public int pointsToUnlock;
    public string minigameSceneName;

    private int actualAmountOfPoints;

    private bool exitTransitionStarted;
    private float onExitFadeDuration;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    private void OnDisable()
    {
        onDeselectBehaviour();
    }

    protected override void Start () {
        base.Start();
        buttonImage = GetComponent<Image>();
        laboratoryPointsData = transform.root.GetComponent<MinigamesSelectionLaboratoryPointsController>();
        actualAmountOfPoints = SaveControllerSingleton.Instance.getProgressPoints();

        // The enabled sprite is set first, so the check below only overrides it in the locked
        // case.
        buttonImage.sprite = prefContainer.enabledButtonImg;

        if(!testingMode)
        {
            pointsToUnlock = laboratoryPointsData.getPoints(minigameSceneName);
        }

        // Unlocked when the points reach the threshold: 40 saved against 40 needed unlocks, while
        // 39 does not.
        if (actualAmountOfPoints < pointsToUnlock)
        {
            buttonImage.sprite = prefContainer.disabledButtonImg;
            levelUnlocked = false;
        }
        else
        {
            levelUnlocked = true;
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
            changedWorldAction(levelUnlocked, pointsToUnlock);
        }
    }

    public void loadMinigame()
    {
        // exitTransitionStarted is never cleared, so only the first press on an unlocked button
        // starts a load.
        if (levelUnlocked && !exitTransitionStarted)
        {
            exitTransitionStarted = true;
            ProCamera2DTransitionsFX.Instance.TransitionExit();
            StartCoroutine(loadAfterTransition());
        }
    }

    private IEnumerator loadAfterTransition()
    {
        yield return new WaitForSeconds(onExitFadeDuration);
        LoadingSceneController.LoadScene(minigameSceneName);
    }

}
