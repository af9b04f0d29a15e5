/*
 * Routes scene changes through an intermediate loading scene. Each static LoadScene overload
 * records what to load in static fields and switches to the loading scene. When that scene's
 * instance starts, it reads those fields, begins an asynchronous load of the matching target, and
 * checks collection achievements. The loading text is revealed only after a delay counts down in
 * Update, so quick loads show no text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingSceneController : MonoBehaviour
{
    /// <summary>
    /// Static so the static LoadScene overloads can reach it without an instance.
    /// </summary>
    private static string loadingSceneName = "3LoadingScene";

    public string levelSelectionScene = "1LevelsSelection";
    public string minigamesSelectionSceneName = "2MinigamesLevelSelection";
    public string mainMenuSceneName = "0Main_menu";

    public LevelProgressionContainer levelProgression;

    public float loadingTextAppearTimer;
    public Text loadingText;

    /// <summary>
    /// The request is carried across the scene change in statics because the instance that reads it
    /// lives in the newly loaded scene; LoadScene writes it and Start reads it.
    /// </summary>
    private static LoadingType loadingType;

    private static int worldIdToLoad;
    private static int levelIdToLoad;
    private static string sceneNameToLoad;
    private static bool isMultiplayerLoading;

    private AsyncOperation async;
    /// <summary>
    /// Seconds left before the loading text appears; it starts at loadingTextAppearTimer.
    /// </summary>
    private float t;

    void Start()
    {
        t = loadingTextAppearTimer;
        loadingText.enabled = false;
        // The coroutine picks the target from the static loadingType; if no branch matches, async
        // stays null and no load starts.
        StartCoroutine(chooseLoadingScheme());
        checkVinylsAchievements();
        checkCollectAchievement();
    }
    void Update()
    {
        t -= Time.deltaTime;
        // Example: with a 1.5 s timer, the text turns on in the first frame after 1.5 s have
        // passed and then stays on.
        if (t < 0)
        {
            loadingText.enabled = true;
        }
    }

    /// <summary>
    /// Synchronous counterpart of chooseLoadingScheme with the same mapping from loading type to
    /// scene, but the call blocks until the scene is loaded.
    /// </summary>
    private void chooseLoadingSchemeNoSync()
    {
        if (loadingType == LoadingType.NextLevel)
        {
            SceneManager.LoadScene(levelProgression.getNextSceneName());
        }
        else if (loadingType == LoadingType.ActualLevel)
        {
            SceneManager.LoadScene(levelProgression.getActualSceneName());
        }
        else if (loadingType == LoadingType.LevelSelectionScreen)
        {

            SceneManager.LoadScene(levelSelectionScene);
        }
        else if (loadingType == LoadingType.MinigamesSelectionScreen)
        {
            SceneManager.LoadScene(minigamesSelectionSceneName);
        }
        else if (loadingType == LoadingType.CustomLevelById)
        {
            SceneManager.LoadScene(levelProgression.getCustomSceneName(worldIdToLoad, levelIdToLoad, isMultiplayerLoading));
        }
        else if (loadingType == LoadingType.CustomLevelBySceneName)
        {
            SceneManager.LoadScene(sceneNameToLoad);
        }
        else if (loadingType == LoadingType.MainMenu)
        {
            SceneManager.LoadScene(mainMenuSceneName);
        }
    }

    private IEnumerator chooseLoadingScheme()
    {

        if (loadingType == LoadingType.NextLevel)
        {
            async = SceneManager.LoadSceneAsync(levelProgression.getNextSceneName());
        }
        else if (loadingType == LoadingType.ActualLevel)
        {
            async = SceneManager.LoadSceneAsync(levelProgression.getActualSceneName());
        }
        else if (loadingType == LoadingType.LevelSelectionScreen)
        {

            async = SceneManager.LoadSceneAsync(levelSelectionScene);
        }
        else if (loadingType == LoadingType.MinigamesSelectionScreen)
        {
            async = SceneManager.LoadSceneAsync(minigamesSelectionSceneName);
        }
        else if (loadingType == LoadingType.CustomLevelById)
        {
            async = SceneManager.LoadSceneAsync(levelProgression.getCustomSceneName(worldIdToLoad, levelIdToLoad, isMultiplayerLoading));
        }
        else if (loadingType == LoadingType.CustomLevelBySceneName)
        {
            async = SceneManager.LoadSceneAsync(sceneNameToLoad);
        }
        else if (loadingType == LoadingType.MainMenu)
        {
            async = SceneManager.LoadSceneAsync(mainMenuSceneName);
        }


        // Yielding the AsyncOperation suspends the coroutine until the target scene has loaded and
        // replaced the loading scene.
        yield return async;
    }

    public int getActualWorldId()
    {
        return levelProgression.getActualWorldId();
    }

    public int getActualLevelId()
    {
        return levelProgression.getActualLevelId();
    }

    /// <summary>
    /// SceneManager.LoadScene completes on a later frame, so setting loadingType after the call
    /// still reaches the loading scene's Start.
    /// </summary>
    public static void LoadScene(LoadingType type)
    {
        SceneManager.LoadScene(loadingSceneName);
        loadingType = type;

    }

    /// <summary>
    /// The ids are turned into a scene name by the progression container once the loading scene
    /// runs; multiplayer defaults to false.
    /// </summary>
    public static void LoadScene(int worldId, int levelId, bool multiplayer = false)
    {
        SceneManager.LoadScene(loadingSceneName);
        loadingType = LoadingType.CustomLevelById;
        worldIdToLoad = worldId;
        levelIdToLoad = levelId;
        isMultiplayerLoading = multiplayer;
    }

    public static void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(loadingSceneName);
        loadingType = LoadingType.CustomLevelBySceneName;
        sceneNameToLoad = sceneName;
    }



    private void checkVinylsAchievements()
    {
        // These are exact equality checks, so each achievement is requested only when the total
        // equals its value at the moment this scene loads, not once it has been passed.
        int allVinyls = SaveControllerSingleton.Instance.getProgressPoints();
        SteamAchievements steamAchievements = this.GetComponent<SteamAchievements>();

        if (allVinyls == 148)
        {
            steamAchievements.unlockSpecificAchievement(Achievement.COLLECT_VINYLS_ALL);
        }

        if (allVinyls == 7)
        {
            steamAchievements.unlockSpecificAchievement(Achievement.COLLECT_VINYLS_7);
        }

        if (allVinyls == 81)
        {
            steamAchievements.unlockSpecificAchievement(Achievement.COLLECT_VINYLS_81);
        }
    }

    private void checkCollectAchievement()
    {
        SteamAchievements steamAchievements = this.GetComponent<SteamAchievements>();

        if (SaveControllerSingleton.Instance.areAllCollectModeLevelsCompleted())
        {
            steamAchievements.unlockSpecificAchievement(Achievement.COLLECT_ALL_ITEMS);
        }
    }
}
