/*
 * Runs the standard level-completion objective. Start unlocks the level, passing the multiplayer
 * flag unless it is a tutorial, plays the entry camera transition and looks for a game-mode
 * picker. When a picker exists, only a laboratory-mode return from the exit zone is handled.
 * Otherwise the exit zone plays a completion sound once. A continue or return press then unlocks
 * achievements, saves progress and loads the next scene.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using System;

public class WalkthroughObjectiveController : ObjectiveBase {

    public bool isTutorial;
    private GameModeTypePicker modePicker;
    private bool soundPlayed;
    /// <summary>
    /// Read once in Start and reused when saving, so the progress counters match the mode the level
    /// was started in.
    /// </summary>
    private bool multiplayerGame;

    [Header("Additional sound settings")]
    [Range(0, 1)]
    public float musVolOnEndLevelPlayLimit = 0.65f;

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
        multiplayerGame = MechanicsHelper.isMultiplayer();
        if (isTutorial)
        {
            unlockLevel();
        }
        else
        {
            unlockLevel(multiplayerGame);
        }
        
        if (!disableFadeEffect)
        {
            ProCamera2DTransitionsFX.Instance.TransitionEnter();
        }
        if (GameObject.FindGameObjectWithTag("GameModeTypeController") != null)
        {
            modePicker = GameObject.FindGameObjectWithTag("GameModeTypeController").GetComponent<GameModeTypePicker>();
        }
    }

    public override void Update()
    {
        base.Update();

        // A picker in the scene switches Update to laboratory handling, which skips the completion
        // sound and the story-level continue.
        if (modePicker != null)
        {
            if (isButtonPressed(returnToLevelSelectionScreenKey) && IsInExitZone
                && modePicker.gameMode == GameModeType.Laboratory)
            {
                unlockLabAchievements();
                loadNext(LoadingType.MinigamesSelectionScreen);
                this.enabled = false;
            }
        }
        else
        {
            if (IsInExitZone)
            {
                if (!soundPlayed)
                {
                    soundPlayed = true;
                    // The sound needs a clip and a stored music level below
                    // musVolOnEndLevelPlayLimit (0.65 by default). soundPlayed is set first, so a
                    // skipped sound is not tried again.
                    if (levelCompletedSound != null && PlayerPrefs.GetFloat(GlobalSoundGameController.musicMixerTag) < musVolOnEndLevelPlayLimit)
                    {
                        MusicPlaylistManager.Instance.adjustEndGameScreenMusicVolume(levelCompletedSound.length);
                        SoundPoolController.instance.playSound(levelCompletedSound, endGameEffectVolume);
                    }
                }

                // Continue works only on story levels; finishing a world's last level also
                // requests that world's achievement before progress is saved.
                if (isButtonPressed(continueToNextLevelKey) && SaveControllerSingleton.Instance.isItStoryLevel())
                {
                    if (SaveControllerSingleton.Instance.isActualLevelLastInWorld())
                    {
                        unlockAchievementWorld(MechanicsHelper.getWorldIdFromSceneName(false));
                    }
                    unlockCoopAchievement();
                    saveWalktroughProgress();
                    loadNext(LoadingType.NextLevel);
                    this.enabled = false;
                }
                else
                {
                    if (isButtonPressed(returnToLevelSelectionScreenKey))
                    {
                        unlockCoopAchievement();
                        bool lastLevelinWorld = SaveControllerSingleton.Instance.isActualLevelLastInWorld();
                        // On a world's last level, return runs only the co-op check and exits
                        // without saving or loading, leaving continue as the way out.
                        if (lastLevelinWorld)
                        {
                            return;
                        }
                        saveWalktroughProgress();
                        loadNext(LoadingType.LevelSelectionScreen);
                        this.enabled = false;
                    }
                }


            }
        }
    }

    private void saveWalktroughProgress()
    {
        // Both branches record the SP and MP unlock counters; only the completed counter depends
        // on the mode.
        if (multiplayerGame)
        {
            saveProgress((int)ObjectivesCount.LEVELS_UNLOCKED_SP);
            saveProgress((int)ObjectivesCount.LEVELS_UNLOCKED_MP);
            saveProgress((int)ObjectivesCount.LEVELS_COMPLETED_MP);
        }
        else
        {
            saveProgress((int)ObjectivesCount.LEVELS_UNLOCKED_SP);
            saveProgress((int)ObjectivesCount.LEVELS_UNLOCKED_MP);
            saveProgress((int)ObjectivesCount.LEVELS_COMPLETED_SP);
        }

    }

    private void unlockAchievementWorld(int worldId)
    {
        SteamAchievements steamAchievements = this.GetComponent<SteamAchievements>();
        steamAchievements.unlockWorldAchievement(worldId);
    }

    private void unlockLabAchievements()
    {
        SteamAchievements steamAchievements = this.GetComponent<SteamAchievements>();
        if (!MechanicsHelper.isMultiplayer())
        {
            steamAchievements.unlockLabAchievement(MechanicsHelper.getWorldIdFromSceneName(false));
        }

    }

    private void unlockCoopAchievement()
    {
        // Requested only in multiplayer and only when no furniture was lost; the level prefix then
        // decides which of two levels earns an achievement.
        if (!multiplayerGame || furnitureCheck.FurnitureLostAtLeastOnce)
        {
            return;
        }
        SteamAchievements steamAchievements = this.GetComponent<SteamAchievements>();
        string prefix = MechanicsHelper.getLevelPrefix();
        if (prefix == "W2L3")
        {
            steamAchievements.unlockSpecificAchievement(Achievement.W2L3_MP_FURNITURE_NO_LOST);
        }

        if (prefix == "W3L6")
        {
            steamAchievements.unlockSpecificAchievement(Achievement.W3L6_MP_FURNITURE_NO_LOST);
        }
    }
}
