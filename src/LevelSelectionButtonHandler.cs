/*
 * Drives one level button on the selection screen. On Start it disables and greys out locked
 * levels. On selection it writes its world and level ids into static fields that other screen
 * widgets read. When pressed, it sets the objective type for the current mode, starts the camera
 * exit transition and loads the level once that transition's duration has passed. The highlighted
 * ids are also copied into the keeper properties, so they survive the scene reload.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using Com.LuisPedroFonseca.ProCamera2D;

public class LevelSelectionButtonHandler : SelectionScreenButtonBase {

    public int levelId;
    public bool onlyWalkthrough;

    public enum HighlightButtonType { ContinueLevel, StoryLevel, NonStoryLevel }

    /// <summary>
    /// Shared by all level buttons; the last button selected sets it to StoryLevel or
    /// NonStoryLevel.
    /// </summary>
    public static HighlightButtonType highlightType;

    public static int highlightedWorldId { get; private set; }
    public static int highlightedLevelId { get; private set; }

    /// <summary>
    /// Snapshot of the highlighted ids, taken by keepLevelIdOverScenes just before a scene load, so
    /// the next scene can read them from static memory.
    /// </summary>
    public static int WorldIdKeeper { get; private set; }
    public static int LevelIdKeeper { get; private set; }

    /// <summary>
    /// Set on the first press, so repeated presses during the exit transition start only one load.
    /// </summary>
    private bool transitionExitStarted;
    private float onExitTransitionDuration;

    protected override void Start()
    {
        base.Start();

        if (!SaveControllerSingleton.Instance.isLevelUnlocked(WorldId, levelId, false))
        {
            levelButton.interactable = false;
            buttonImage.sprite = prefContainer.disabledButtonImg;
        }
        else
        {
            buttonImage.sprite = prefContainer.enabledButtonImg;
        }

        // Cached so that the load coroutines wait exactly as long as the exit transition runs.
        onExitTransitionDuration = ProCamera2DTransitionsFX.Instance.DurationExit;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void Update()
    {
        base.Update();
    }

    public void loadLevel()
    {
        if (transitionExitStarted) return;

        transitionExitStarted = true;

        if (LevelSelectionSpMpChangeHandler.type == GameModeType.Singleplayer)
        {
            // Walkthrough-only levels always use the Classic objective; other levels let the save
            // controller choose one by world and level.
            if (onlyWalkthrough)
                SaveControllerSingleton.Instance.setActiveObjectiveType(LevelObjectiveType.Classic);
            else
                SaveControllerSingleton.Instance.setActiveObjectiveType(WorldId, levelId);

            ProCamera2DTransitionsFX.Instance.TransitionExit();
            StartCoroutine(loadLevelSP());
        }
        else if (LevelSelectionSpMpChangeHandler.type == GameModeType.Coop)
        {
            SaveControllerSingleton.Instance.setActiveObjectiveType(LevelObjectiveType.Classic);

            ProCamera2DTransitionsFX.Instance.TransitionExit();
            StartCoroutine(loadLevelMP());
        }

        // Runs in both modes and stores the highlighted ids, which OnSelect has set to this
        // button's ids, so the loaded scene can read them back.
        keepLevelIdOverScenes();
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);

        if (SaveControllerSingleton.Instance.isItStoryLevel(WorldId, levelId))
            highlightType = HighlightButtonType.StoryLevel;
        else
            highlightType = HighlightButtonType.NonStoryLevel;

        highlightedWorldId = WorldId;
        highlightedLevelId = levelId;
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
    }

    public static void keepLevelIdOverScenes()
    {
        LevelIdKeeper = highlightedLevelId;
        WorldIdKeeper = highlightedWorldId;
    }

    private IEnumerator loadLevelSP()
    {
        yield return new WaitForSeconds(onExitTransitionDuration);
        // The last argument is false here and true in loadLevelMP; it is the only difference
        // between the two coroutines.
        LoadingSceneController.LoadScene(WorldId, levelId, false);
    }

    private IEnumerator loadLevelMP()
    {
        yield return new WaitForSeconds(onExitTransitionDuration);
        LoadingSceneController.LoadScene(WorldId, levelId, true);
    }
}
