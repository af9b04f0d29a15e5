/*
 * Runs the collect variant of a level objective on top of ObjectiveBase. During Awake it gathers a
 * CollectiblesStatus from each direct child of the object tagged Collectibles and hides that
 * parent; Start shows the parent again. Each Update first asks whether every collectible is
 * collected, and until then the base exit-zone, menu and input handling is skipped entirely. Once
 * all are collected and a game mode controller is present, the only way out is the laboratory
 * return. Otherwise, reaching the exit plays the completion sound once and lets the player save
 * and either go to level selection or replay the level as a time trial.
 */
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class CollectObjectsObjectiveController : ObjectiveBase
{
    // Public

    public bool ObjectsCollected { get; private set; }

    /// <summary>
    /// Counts list entries, so it is 0 when no Collectibles object was found in Awake.
    /// </summary>
    public int totalNumberOfItems
    {
        get
        {
            if(collectibles != null)
                return collectibles.Count;
            else
                return 0;
        }
    }

    public int numberOfCollectedItems
    {
        get
        {
            int res = 0;
            if (collectibles != null)
            {
                foreach (var item in collectibles)
                {
                    if (item.Collected)
                    {
                        res++;
                    }
                }

                return res;
            }
            else
            {
                return 0;
            }
        }
    }

    public override void Awake(){
        base.Awake();
        // Called with the default false, so the collectibles stay inactive until Start turns their
        // parent back on.
        this.prepareCollectibles();
    }

    public override void Start()
    {
        base.Start();

        if (!this.disableFadeEffect)
            ProCamera2DTransitionsFX.Instance.TransitionEnter();

        if (this.collectibleParent != null)
            this.collectibleParent.SetActive(true);

        // The picker is only set when a game mode controller exists, and its presence switches
        // Update to the laboratory-only exit path.
        if(GameObject.FindGameObjectWithTag("GameModeTypeController") != null)
        {
            modePicker = GameObject.FindGameObjectWithTag("GameModeTypeController").GetComponent<GameModeTypePicker>();
        }
    }

    public override void Update()
    {
        #region Debug mode

        if (Debug.isDebugBuild)
        {
            debugModeCollectCallback();
        }

        #endregion

        // Checking here also keeps ObjectiveCompleted and ObjectsCollected current every frame,
        // since areAllObjectsCollected writes both.
        if (!this.areAllObjectsCollected())
        {
            return; //Cant find other objectives when collecting are not finished
        }

        base.Update();

        // With a picker, only the return key in laboratory mode leaves the level, and the return
        // below skips the normal exit handling even when no key was pressed.
        if(modePicker != null)
        {
            if (this.isButtonPressed(returnToLevelSelectionScreenKey) && this.IsInExitZone && modePicker.gameMode == GameModeType.Laboratory)
            {
                this.unlockLabAchievements();

                this.loadNext(LoadingType.MinigamesSelectionScreen);
                // Disabling the component stops Update, so the scene load is started only once;
                // the other two exit branches do the same.
                this.enabled = false;
            }

            return;
        }

        if (this.IsInExitZone)
        {
            
            // soundPlayed limits the completion sound to one play per level, and the sound is
            // skipped when the stored in-game volume slider is 0.5 or lower.
            if (!soundPlayed && PlayerPrefs.GetFloat(GlobalSoundGameController.ingameMixerTag) > 0.5f)
            {
                MusicPlaylistManager.Instance.adjustEndGameScreenMusicVolume(levelCompletedSound.length);
                SoundPoolController.instance.playSound(this.levelCompletedSound, this.endGameEffectVolume);
                soundPlayed = true;
            }

            if (this.isButtonPressed(returnToLevelSelectionScreenKey)){
                this.saveProgress((int)ObjectivesCount.COLLECT);
                this.loadNext(LoadingType.LevelSelectionScreen);
                this.enabled = false;
            }else
            if (this.isButtonPressed(continueToNextLevelKey))
            {
                this.saveProgress((int)ObjectivesCount.COLLECT);
                // The objective type is stored before loadNext starts the fade, so it is set by
                // the time the level loads again.
                SaveControllerSingleton.Instance.setActiveObjectiveType(LevelObjectiveType.TimeTrial);
                this.loadNext(LoadingType.ActualLevel);
                this.enabled = false;
            }
        }                 
    }

    /// <summary>
    /// Only direct children are scanned, one entry per child, so a child without CollectiblesStatus
    /// adds a null entry. If no object is tagged Collectibles, the list stays null, which the count
    /// properties treat as zero items.
    /// </summary>
    public void prepareCollectibles(bool activatedCollectibles = false){

        if (!GameObject.FindGameObjectWithTag("Collectibles"))
        {
            return;
        }

        this.collectibleParent = GameObject.FindGameObjectWithTag("Collectibles");
        this.collectibleParent.SetActive(activatedCollectibles);
        this.collectibles = new List<CollectiblesStatus>();

        foreach (Transform item in this.collectibleParent.transform)
        {
            this.collectibles.Add(item.GetComponent<CollectiblesStatus>());
        }
    }

    /// <summary>
    /// Stops at the first uncollected item; for example, three items with the second uncollected
    /// returns false after checking two.
    /// </summary>
    public bool areAllObjectsCollected(){
        // With an empty list, or no Collectibles object and so no list, the objective counts as
        // completed.
        foreach (var item in this.collectibles ?? new List<CollectiblesStatus>())
        {
            if(!item.Collected)
            {
                this.ObjectiveCompleted = false;
                this.ObjectsCollected = false;
                return false;
            }
        }

        this.ObjectiveCompleted = true;
        this.ObjectsCollected = true;
        return true;
    }

    /// <summary>
    /// Marks every collectible collected and sets both flags directly, so the next
    /// areAllObjectsCollected check passes.
    /// </summary>
    private void debugModeCollectCallback(){
        if (Input.GetKeyDown(this.debugShortcutToEnd))
        {
            foreach (var item in this.collectibles ?? new List<CollectiblesStatus>())
            {
                item.makeCollected();
            }
            this.ObjectiveCompleted = true;
            this.ObjectsCollected = true;
        }
    }

    private void unlockLabAchievements(){

        // Only scenes whose world id is 5 unlock, and only in single player; that world id is
        // passed on to the achievement call.
        if (MechanicsHelper.getWorldIdFromSceneName() != 5)
            return;

        SteamAchievements steamAchiComponent = GetComponent<SteamAchievements>();

        if(!MechanicsHelper.isMultiplayer())
        {
            steamAchiComponent.unlockLabAchievement(MechanicsHelper.getWorldIdFromSceneName());
        }
    }

    private GameObject collectibleParent;
    private List<CollectiblesStatus> collectibles;

    private bool soundPlayed;

    private GameModeTypePicker modePicker;
}
