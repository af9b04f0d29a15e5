/*
 * A shared loader sets up the save controller, music player and sound pool, picks the objective
 * type and only then loads the level, so each test starts in a chosen mode. Tests then act through
 * the game's own message handlers (collisions, triggers), EnterExit and key presses. They assert
 * on UI texts, active objects, scene changes and saved data. Saved data is always read back
 * through a freshly loaded SaveSystem, so it is what was stored that gets checked. Achievements
 * are checked through the SetCount map on SteamUserStats.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Objectives, results, HUD and achievements (J9, J10, J11, J12, J18).</summary>
public class ObjectiveTests : EngineTest
{
    /// <summary>
    /// Loads a level in the given objective, the save controller, the music player and the sound
    /// pool kept from an earlier scene; extra objects are made with the scene.
    /// </summary>
    static void LoadLevel(string scene, LevelObjectiveType objective, System.Action extra = null)
    {
        // Scenes not yet known are added by parsing the name. "W0L1" gives worldId '0' - '0' = 0,
        // levelId 1 and the MP scene "W0L1MP", so only single-digit worlds and levels parse
        // correctly.
        Scenes.RegisterAll();
        if (Scenes.ScenesData.getActualWorldId(scene) < 0)
            Scenes.ScenesData.levels.Add(new LevelData { worldId = scene[1] - '0', levelId = scene[3] - '0', spSceneName = scene, mpSceneName = scene + "MP" });
        EngineLoop.Build(() =>
        {
            Scenes.SaveController();
            Scenes.Music();
            GameObject pool = Scenes.Make("SoundPool", "SoundPoolManager");
            pool.AddComponent<SoundPoolController>();
            pool.AddComponent<AudioSource>();
        });
        // This step runs the bootstrap scene so the save controller exists. The objective must be
        // set after that and before LoadScene, or the level would start in another mode.
        EngineLoop.Step();
        SaveControllerSingleton.Instance.setActiveObjectiveType(objective);
        EngineLoop.RegisterScene(scene, () => { Scenes.Level(); if (extra != null) extra(); });
        EngineLoop.LoadScene(scene);
        EngineLoop.Run(0.6f);
    }

    static void TouchRoom()
    {
        // The player is sent a collision with the room. In the time-trial tests the timer is read
        // only after this call.
        GameObject.FindGameObjectWithTag("Player").SendMessage("OnCollisionEnter2D", new Collision2D { collider = Room().GetComponent<Collider2D>() });
    }

    static SaveSystem Reloaded()
    {
        // A new instance reads the stored data, so checks see what was persisted rather than the
        // in-memory state of the running save controller.
        SaveSystem save = ScriptableObject.CreateInstance<SaveSystem>();
        save.loadData(false);
        return save;
    }

    static GameObject RootObject(string name)
    {
        // GameObject.Find skips inactive objects, so inactive HUD objects such as ChairState are
        // searched for among the scene's root objects instead. First throws if no object has that
        // name.
        return System.Linq.Enumerable.First(SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name == name);
    }

    /// <summary>A co-op level with all furniture inside the room and the room in the exit.</summary>
    static void CoopRoomAtTheExit(string scene)
    {
        // A second player is added, every furniture collider is reported inside the room's space
        // check, and the room then enters the exit.
        LoadLevel(scene, LevelObjectiveType.Classic, () => Joe());
        RoomSpaceCheck space = Room().GetComponentInChildren<RoomSpaceCheck>();
        foreach (GameObject furniture in GameObject.FindGameObjectsWithTag("Furniture")) space.SendMessage("OnTriggerStay2D", furniture.GetComponent<Collider2D>());
        EnterExit();
    }

    static ObjectiveBase Objective() { return MechanicsHelper.getObjectiveScript(); }

    [Fact]
    public void ExitShowsTheWalkthroughResultsAndFreezesTheActors()
    {
        LoadLevel("W0L1", LevelObjectiveType.Classic, () =>
        {
            ResultsInfoHandler info = Scenes.Make("FurnitureInfo").AddComponent<ResultsInfoHandler>();
            info.resultText = Scenes.Make("FurnitureInfoText").AddComponent<Text>();
            info.objectsToShow = new List<GameObject> { info.resultText.gameObject };
            GameObject state = Scenes.Make("ChairState");
            state.SetActive(false);
            state.AddComponent<Text>();
            UIFurnitureDamageDisplayText display = state.AddComponent<UIFurnitureDamageDisplayText>();
            display.furnitureType = FurnitureType.Chair;
            display.lowDamageTextId = 13; display.mediumDamageTextId = 14; display.highDamageTextId = 15; display.destroyedTextId = 16;
            Scenes.Make("Hud").AddComponent<ObjectDisableOnExitZone>();
        });
        // Find returns null for inactive objects, so this shows that the result text stays hidden
        // until the exit.
        Assert.False(GameObject.Find("FurnitureInfoText") != null);
        // A single hit at relative speed 30 leaves the chair at 70% and the table untouched, which
        // gives the 81% room integrity asserted below.
        GameObject.Find("Chair").SendMessage("OnCollisionEnter2D", new Collision2D { collider = Room().GetComponent<Collider2D>(), relativeVelocity = new Vector2(30f, 0f) });
        EnterExit();

        Assert.Equal("\nChair: 70% \nTable: 100% \n", GameObject.Find("FurnitureInfoText").GetComponent<Text>().text);
        Assert.False(GameObject.Find("Hud") != null);
        GameObject chairState = RootObject("ChairState");
        chairState.SetActive(true);
        // At 70% damage the chair line resolves to "Scratched" through the text ids set up for it.
        // The object is activated first so that it can refresh.
        Assert.Equal("Scratched", chairState.GetComponent<Text>().text);

        Assert.True(GameObject.Find("WalkthroughResults").activeSelf);
        Assert.Equal("Room integrity: 81%", GameObject.Find("IntegrityText").GetComponent<Text>().text);
        // At the exit the players are frozen, and Escape on the results screen does not open the
        // pause menu.
        Assert.False(GameObject.Find("Jim").GetComponent<PlayerMovement>().enabled);
        Program.Press(KeyCode.Escape);
        Assert.False(GameObject.Find("IngameMenu").GetComponent<IngameMenuController>().paused);
    }

    [Fact]
    public void BackOnAWorldsLastLevelDoesNothing()
    {
        Scenes.RegisterAll();
        // W0L2 is the world's last level here. Escape on its results stays in the scene, and no
        // value 1 is saved for level 2.
        Scenes.Save.saveLevelProgress(0, 1, 0);
        Scenes.Save.saveLevelProgress(0, 2, 0);
        LoadLevel("W0L2", LevelObjectiveType.Classic);
        EnterExit();

        Program.Press(KeyCode.Escape);
        EngineLoop.Run(1f);

        Assert.Equal("W0L2", SceneManager.GetActiveScene().name);
        Assert.False(Reloaded().checkSavedData(0, 2, 1));
    }

    [Fact]
    public void CoopCompletionSavesTheCoopValue()
    {
        CoopRoomAtTheExit("W0L1");
        // After a co-op exit, Return moves on to W0L2 and level 1 stores value 5 instead of the
        // single-player value 1.
        Program.Press(KeyCode.Return);

        Assert.True(Program.RunUntilScene("W0L2", 2f));
        Assert.True(Reloaded().checkSavedData(0, 1, 5));
        Assert.False(Reloaded().checkSavedData(0, 1, 1));
    }

    static void Collect(string name)
    {
        // Collecting works by sending the item a trigger enter with the room's collider. The step
        // lets the counter update.
        GameObject.Find(name).SendMessage("OnTriggerEnter2D", Room().GetComponent<Collider2D>());
        EngineLoop.Step();
    }

    [Fact]
    public void FinishedLevelPressedFromTheMainMenuPlaysCollectThenTheTimeTrial()
    {
        Scenes.RegisterAll();
        // Level 1 has values 0 and 1 saved and level 2 has 0, so picking level 1 again starts its
        // Collect run rather than Classic.
        foreach (int value in new[] { 0, 1 }) Scenes.Save.saveLevelProgress(0, 1, value);
        Scenes.Save.saveLevelProgress(0, 2, 0);
        EngineLoop.LoadScene("0Main_menu");
        EngineLoop.Step();
        Program.Press(KeyCode.Return);
        Assert.True(Program.RunUntilScene("1LevelsSelection", 2f));
        EngineLoop.Step();
        // The axis is reset to zero after one step, so the selection moves only once, to the left
        // onto W0L1.
        Input.SetAxis("Horizontal", -1f);
        EngineLoop.Step();
        Input.SetAxis("Horizontal", 0f);
        EngineLoop.Run(0.5f);
        Program.Press(KeyCode.Return);
        Assert.True(Program.RunUntilScene("W0L1", 2f));
        EngineLoop.Run(0.6f);
        Assert.Equal(LevelObjectiveType.Collect, SaveControllerSingleton.Instance.actualLevelObjectveType);

        Collect("Vinyl0");
        Collect("Vinyl1");
        EnterExit();
        Assert.True(GameObject.Find("CollectResults").activeSelf);
        Program.Press(KeyCode.Return);
        Assert.True(Program.RunUntilScene("3LoadingScene", 2f));
        Assert.True(Program.RunUntilScene("W0L1", 2f));
        EngineLoop.Run(0.6f);
        Assert.Equal(LevelObjectiveType.TimeTrial, SaveControllerSingleton.Instance.actualLevelObjectveType);

        TouchRoom();
        EngineLoop.Run(5f);
        // The counter runs down from the 20-second goal, so it reads 00:15 after 5 seconds.
        Assert.StartsWith("00:15.", GameObject.Find("TimeCounter").GetComponent<Text>().text);
        EnterExit();
        Assert.Equal("New record!", GameObject.Find("TimeHeader").GetComponent<Text>().text);
        Program.Press(KeyCode.Return);
        Assert.True(Program.RunUntilScene("3LoadingScene", 2f));
        Assert.True(Reloaded().checkSavedData(0, 1, 3));
    }

    [Fact]
    public void AllCollectiblesThenTheExitSaveTheCollectResult()
    {
        LoadLevel("W0L1", LevelObjectiveType.Collect);
        Collect("Vinyl0");
        // The default level holds two vinyls, so one pickup reads "1/2".
        Assert.Equal("1/2", GameObject.Find("CollectInfo").GetComponent<Text>().text);
        Collect("Vinyl1");
        EnterExit();
        Assert.True(Objective().IsInExitZone);

        // Escape on the collect results still counts as finishing. It returns to level selection
        // and stores value 2 for W0L1.
        Program.Press(KeyCode.Escape);

        Assert.True(GameObject.Find("CollectResults").activeSelf);
        Assert.Equal("Room integrity: 100%", GameObject.Find("CollectResultsIntegrityText").GetComponent<Text>().text);
        Assert.True(Program.RunUntilScene("1LevelsSelection", 2f));
        Assert.True(Reloaded().checkSavedData(0, 1, 2));
    }

    [Fact]
    public void LevelWithoutCollectiblesOrATableFinishesItsCollectRun()
    {
        LoadLevel("W0L1", LevelObjectiveType.Collect, () =>
        {
            // Untagging the collectible parent leaves nothing to count. The run still completes,
            // and TableState keeps its preset "-" because no table remains to report.
            GameObject.Find("Collectibles").tag = "Untagged";
            Object.Destroy(GameObject.Find("Table"));
            GameObject state = Scenes.Make("TableState");
            state.SetActive(false);
            state.AddComponent<Text>().text = "-";
            state.AddComponent<UIFurnitureDamageDisplayText>().furnitureType = FurnitureType.Table;
        });
        EnterExit();
        RootObject("TableState").SetActive(true);
        Assert.Equal("-", RootObject("TableState").GetComponent<Text>().text);

        Program.Press(KeyCode.Escape);
        Assert.True(Program.RunUntilScene("1LevelsSelection", 2f));
        Assert.True(Reloaded().checkSavedData(0, 1, 2));
    }

    [Fact]
    public void SpawnerPlacesTheCollectiblesTheObjectiveCounts()
    {
        Sprite vinyl = new Sprite { name = "vinyl" };
        LoadLevel("W0L1", LevelObjectiveType.Collect, () =>
        {
            GameObject points = Scenes.Make("SpawnPoints");
            // Four spawn points sit at x = 0, 10, 20 and 30, all at y = 5.
            for (int i = 0; i < 4; i++) Scenes.Make("Point" + i, null, points.transform).transform.position = new Vector3(10f * i, 5f, 0f);
            RandomCollectibleSpawner spawner = GameObject.Find("Collectibles").AddComponent<RandomCollectibleSpawner>();
            spawner.spawnersParent = points.transform;
            spawner.collectible = GameObject.Find("Vinyl0");
            spawner.numberOfCollectiblesToSpawn = 2;
            CollectModeItemsHandler look = spawner.collectible.AddComponent<CollectModeItemsHandler>();
            look.worldTextures = new List<CollectModeItemsHandler.WorldTex> { new CollectModeItemsHandler.WorldTex { worldPrefix = "W0", texturesToWorld = new List<Sprite> { vinyl } } };
        });
        CollectObjectsObjectiveController collect = (CollectObjectsObjectiveController)Objective();
        // Two spawns on top of the level's own items make the objective count 3. Children 0 and 2
        // sit at y = 5 with different x values, so they came from different spawn points. They
        // carry the W0 sprite, and their scale has been changed from one.
        Assert.Equal(3, collect.totalNumberOfItems);
        Assert.Equal("0/3", GameObject.Find("CollectInfo").GetComponent<Text>().text);
        Transform items = GameObject.Find("Collectibles").transform;
        Assert.Equal(5f, items.GetChild(0).position.y);
        Assert.Equal(5f, items.GetChild(2).position.y);
        Assert.NotEqual(items.GetChild(0).position.x, items.GetChild(2).position.x);
        Assert.All(new[] { items.GetChild(0), items.GetChild(2) }, t => Assert.Equal(vinyl, t.GetComponent<SpriteRenderer>().sprite));
        Assert.NotEqual(Vector3.one, items.GetChild(0).localScale);
    }

    [Fact]
    public void ExitIsBlockedWhileItemsAreLeft()
    {
        LoadLevel("W0L1", LevelObjectiveType.Collect);
        Collect("Vinyl0");
        EnterExit();

        // With one vinyl left, the exit does not count, a warning gives the number still missing,
        // and Return does not leave the level.
        Assert.False(Objective().IsInExitZone);
        Assert.Equal("Collect 1 more vinyls before the exit", GameObject.Find("WarningText").GetComponent<Text>().text);
        Program.Press(KeyCode.Return);
        EngineLoop.Run(1f);
        Assert.Equal("W0L1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BeatenTimeSavesTheBestTimeAndTheTimeTrialResult()
    {
        LoadLevel("W0L1", LevelObjectiveType.TimeTrial, () =>
        {
            // The badge is removed when the room reaches the exit.
            new GameObject("Badge", typeof(RectTransform)).AddComponent<Image>().gameObject.AddComponent<UIElementFadeOutOnRoomDestroy>();
        });
        TouchRoom();
        EngineLoop.Run(5f);
        Assert.Equal("00:15.0", GameObject.Find("TimeCounter").GetComponent<Text>().text.Substring(0, 7));
        EnterExit();
        Assert.True(GameObject.Find("Badge") == null);
        Assert.Equal("New record!", GameObject.Find("TimeHeader").GetComponent<Text>().text);
        // The goal shows 20 seconds and the run about 5 seconds, which beats the goal, so the
        // header reads "New record!".
        Assert.Equal("Goal: 00:20.00", GameObject.Find("GoalTime").GetComponent<Text>().text);
        Assert.StartsWith("Your time: 00:05.", GameObject.Find("RunTime").GetComponent<Text>().text);
        Assert.True(GameObject.Find("TimeTrialResultsPointsIndicator").activeSelf);

        Program.Press(KeyCode.Return);

        Assert.True(Program.RunUntilScene("3LoadingScene", 2f));
        SaveSystem save = Reloaded();
        Assert.True(save.checkSavedData(0, 1, 3));
        // The stored best time is the measured run time, which lands between 5 and 5.2 seconds.
        Assert.InRange(save.getBestTime(0, 1), 5f, 5.2f);
    }

    [Fact]
    public void SlowerRunKeepsTheBestTime()
    {
        Scenes.RegisterAll();
        // A saved best of 3 seconds becomes the goal, so after 4 seconds the counter already reads
        // "Too slow" and the run fails.
        Scenes.Save.saveBestLevelTime(0, 1, 3f);
        LoadLevel("W0L1", LevelObjectiveType.TimeTrial);
        TouchRoom();
        EngineLoop.Run(4f);
        Assert.Equal("Too slow", GameObject.Find("TimeCounter").GetComponent<Text>().text);
        EnterExit();
        Assert.False(Objective().ObjectiveCompleted);
        // The last pooled source holding the failure clip is the one started at the exit. It plays
        // at volume 0.8.
        AudioSource endSound = System.Linq.Enumerable.Last(SoundPoolController.instance.GetComponents<AudioSource>(), s => s.clip != null && s.clip.name == "level-failed");
        Assert.Equal(0.8f, endSound.volume);
        Assert.Equal("Too slow", GameObject.Find("TimeHeader").GetComponent<Text>().text);
        Assert.Equal("Goal: 00:03.00", GameObject.Find("GoalTime").GetComponent<Text>().text);

        Program.Press(KeyCode.Escape);
        Assert.True(Program.RunUntilScene("1LevelsSelection", 2f));

        // The slower run leaves the best time at 3, and no time-trial value is stored.
        Assert.Equal(3f, Reloaded().getBestTime(0, 1));
        Assert.False(Reloaded().checkSavedData(0, 1, 3));
    }

    [Fact]
    public void FinishingW1L2UnderSevenSecondsUnlocksItsAchievement()
    {
        LoadLevel("W1L2", LevelObjectiveType.TimeTrial);
        TouchRoom();
        // The first run takes over 8 seconds, so no achievement is set. Return restarts W1L2, and
        // the 3-second second run sets it exactly once.
        EngineLoop.Run(8f);
        EnterExit();
        Program.Press(KeyCode.Return);
        Assert.False(Steamworks.SteamUserStats.SetCount.ContainsKey("W1L2_UNDER_7"));
        Assert.True(Program.RunUntilScene("W1L2", 2f));
        EngineLoop.Run(0.6f);
        TouchRoom();
        EngineLoop.Run(3f);
        EnterExit();
        Program.Press(KeyCode.Return);

        Assert.Equal(1, Steamworks.SteamUserStats.SetCount["W1L2_UNDER_7"]);
    }

    [Fact]
    public void FinishingTheWorldsLastLevelBarelyIntactUnlocksBothAchievementsOnce()
    {
        Scenes.RegisterAll();
        // Values are stored in sequence for both levels of world 0 before W0L2, the world's last
        // level, is played.
        foreach (int value in new[] { 0, 4, 1 }) Scenes.Save.saveLevelProgress(0, 1, value);
        foreach (int value in new[] { 0, 4 }) Scenes.Save.saveLevelProgress(0, 2, value);
        LoadLevel("W0L2", LevelObjectiveType.Classic);
        // Three chair hits and two table hits at speed 90, then one table hit at speed 8, bring
        // the overall percentage to 1.
        Collision2D hit = new Collision2D { collider = Room().GetComponent<Collider2D>(), relativeVelocity = new Vector2(90f, 0f) };
        for (int i = 0; i < 3; i++) GameObject.Find("Chair").SendMessage("OnCollisionEnter2D", hit);
        for (int i = 0; i < 2; i++) GameObject.Find("Table").SendMessage("OnCollisionEnter2D", hit);
        hit.relativeVelocity = new Vector2(8f, 0f);
        GameObject.Find("Table").SendMessage("OnCollisionEnter2D", hit);
        EngineLoop.Step();
        Assert.Equal(1, GameObject.Find("GameController").GetComponent<LevelDamageLimitController>().getOverallPercentageDamage());
        EnterExit();

        Program.Press(KeyCode.Return);
        Assert.True(Program.RunUntilScene("3LoadingScene", 2f));

        // Finishing sets each of the two achievements once, and no achievement for the next world
        // is set.
        Assert.Equal(1, Steamworks.SteamUserStats.SetCount["COMPLETE_TUTORIAL"]);
        Assert.Equal(1, Steamworks.SteamUserStats.SetCount["FINISH_BELOW_1"]);
        Assert.False(Steamworks.SteamUserStats.SetCount.ContainsKey("COMPLETE_W1"));
    }

    [Fact]
    public void CoopW2L3WithoutLostFurnitureUnlocksItsAchievement()
    {
        CoopRoomAtTheExit("W2L3");
        Program.Press(KeyCode.Escape);

        // Every piece of furniture was inside the room at the exit, so the no-lost-furniture
        // achievement for this co-op level is set once.
        Assert.Equal(1, Steamworks.SteamUserStats.SetCount["W2L3_MP_FURNITURE_NO_LOST"]);
    }

    [Fact]
    public void DamageSliderFollowsTheRoomIntegrity()
    {
        LoadLevel("W0L1", LevelObjectiveType.Classic);
        Text shown = GameObject.Find("DamageText").GetComponent<Text>();
        Transform slider = GameObject.Find("DamageSlider").transform;
        Assert.Equal("100", shown.text);
        // The slider's x position maps integrity onto -200 to 200. At 100 it is -200 + 400 × 1 =
        // 200, and at 81 it is -200 + 324 = 124.
        Assert.Equal(200f, slider.localPosition.x, 3);

        GameObject.Find("Chair").SendMessage("OnCollisionEnter2D", new Collision2D { collider = Room().GetComponent<Collider2D>(), relativeVelocity = new Vector2(90f, 0f) });
        EngineLoop.Run(1f);

        Assert.Equal("81", shown.text);
        Assert.Equal(-200f + 400f * 0.81f, slider.localPosition.x, 3);
    }
}
