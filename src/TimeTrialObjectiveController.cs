/*
 * Runs a time-trial level objective on top of the shared objective base. Start loads the saved
 * best time and makes it the target if it beats the configured one. Update runs the clock once the
 * player has touched the counting room and plays the warning and out-of-time sounds. In the exit
 * zone it stops the clock and plays a result sound once. A button press there saves progress,
 * loads the next scene and checks achievements.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimeTrialObjectiveController : ObjectiveBase {
    [Header("Time trial settings")]
    public float timeObjective;
    [Header("Time trial sounds")]
    public AudioClip timerSound;
    public AudioClip outOfTimeSound;
    public AudioClip newBestTimeSound;
    /// <summary>
    /// Elapsed seconds, accumulated from scaled frame time, so the clock does not advance while the
    /// time scale is zero.
    /// </summary>
    private float timer;

    public float LevelBestTime { get; private set; }
    private bool runTime;
    private bool beatingYourTime;
    private bool timerSoundTriggered;
    private bool outOfTimeSoundTriggered;
    private bool finishLevelSoundTriggered;
    public float ActualTime { get { return timer; } }

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
        SoundPoolController.instance.stopClip(timerSound);
        timerSoundTriggered = false;
        outOfTimeSoundTriggered = false;
        if (!disableFadeEffect)
        {
            ProCamera2DTransitionsFX.Instance.TransitionEnter();
        }
        LevelBestTime = getBestLevelTimeFromSave();

        // A saved time of 0 means none is stored. Example: target 30 and best 25 make the target
        // 25 and set beatingYourTime; a best of 35 leaves the target at 30.
        if (LevelBestTime != 0 && LevelBestTime < timeObjective)
        {
            beatingYourTime = true;
            timeObjective = LevelBestTime;
        }
    }

    public override void Update()
    {
        base.Update();
        // runTime is cleared only in the exit zone, so once started the clock keeps running even
        // if the room flag changes.
        if (countingStarter.playerTouchedRoom && !IsInExitZone)
        {
            runTime = true;
        }
        if (runTime)
        {
            timer += Time.deltaTime;
        }
        if (!IsInExitZone)
        {
            // Example: with a 30 s target, the warning plays once, on the first running frame
            // after 20 s. The else branch then plays the out-of-time sound once the remaining time
            // reaches zero.
            if (((timeObjective - timer) < 10) && !timerSoundTriggered && runTime)
            {
                timerSoundTriggered = true;
                SoundPoolController.instance.playSound(timerSound, false);
            }
            else
            {
                if ((timeObjective - timer) <= 0 && !outOfTimeSoundTriggered)
                {
                    outOfTimeSoundTriggered = true;
                    SoundPoolController.instance.playSound(outOfTimeSound, false);
                    SoundPoolController.instance.stopClip(timerSound);
                }
            }
        }
        if (IsInExitZone)
        {
            runTime = false;
            SoundPoolController.instance.stopClip(timerSound);
            // Progress is saved before the load request, and disabling the component stops a
            // second save or load on later frames.
            if (isButtonPressed(returnToLevelSelectionScreenKey))
            {
                saveTimeTrialProgress();
                loadNext(LoadingType.LevelSelectionScreen);
                this.enabled = false;

                checkAchievements();
            }
            else
            {
                if (isButtonPressed(retryKey))
                {
                    saveTimeTrialProgress();
                    loadNext(LoadingType.ActualLevel);
                    this.enabled = false;

                    checkAchievements();
                }
            }
            // Completion needs the time to be strictly under the target, while isTimeBeaten also
            // accepts equality. At exactly the target, progress is saved but the failure sound
            // plays.
            getObjectiveStatus();
            // The result sound plays only once, and only when the stored in-game mixer level is
            // above 0.5.
            if (!finishLevelSoundTriggered && PlayerPrefs.GetFloat(GlobalSoundGameController.ingameMixerTag) > 0.5f)
            {
                if (ObjectiveCompleted)
                {
                    if (!beatingYourTime)
                    {
                        MusicPlaylistManager.Instance.adjustEndGameScreenMusicVolume(levelCompletedSound.length);
                        SoundPoolController.instance.playSound(levelCompletedSound, endGameEffectVolume);
                    }
                    else
                    {
                        MusicPlaylistManager.Instance.adjustEndGameScreenMusicVolume(newBestTimeSound.length);
                        SoundPoolController.instance.playSound(newBestTimeSound, endGameEffectVolume);
                    }
                }
                else
                {
                    MusicPlaylistManager.Instance.adjustEndGameScreenMusicVolume(levelFailedSound.length);
                    SoundPoolController.instance.playSound(levelFailedSound, endGameEffectVolume);
                }
                finishLevelSoundTriggered = true;
            }
        }
    }

    private void getObjectiveStatus()
    {
        if (this.ActualTime < timeObjective)
        {
            ObjectiveCompleted = true;
        }
        else
        {
            ObjectiveCompleted = false;
        }
    }

    private void saveTimeTrialProgress()
    {
        if (GameObject.FindGameObjectWithTag("SaveController") != null)
        {
            // The run time is passed even when it misses the target.
            SaveControllerSingleton.Instance.saveBestLevelTime(timer);
        }

        if (isTimeBeaten())
        {
            saveProgress((int)ObjectivesCount.TIME_TRIAL);
        }


    }

    private bool isTimeBeaten()
    {
        if (timer > timeObjective)
        {
            return false;
        }
        return true;
    }

    public float getBestLevelTimeFromSave()
    {
        // Without a save controller this returns 0, which Start treats as no saved time.
        if(SaveControllerSingleton.Instance == null)
        {
            return 0;
        }
        return SaveControllerSingleton.Instance.getBestTimeForLevel(SceneManager.GetActiveScene().name);
    }

    private void checkAchievements()
    {
        SteamAchievements steamAchievements = this.GetComponent<SteamAchievements>();

        if (beatingYourTime && isTimeBeaten())
        {
            steamAchievements.unlockSpecificAchievement(Achievement.BEAT_YOUR_RECORD);
        }

        // A run under 7 s on the level whose scene name parses as world 1, level 2 requests this
        // achievement.
        if(timer < 7 && MechanicsHelper.getWorldIdFromSceneName(false) == 1 && MechanicsHelper.getLevelIdFromSceneName() == 2)
        {
            steamAchievements.unlockSpecificAchievement(Achievement.W1L2_UNDER_7);
        }
        
    }


}
