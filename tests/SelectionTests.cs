/*
 * Drives the level selection and minigames selection screens with key presses and the Horizontal
 * axis, checking which button the event system selects, what the texts say and which scene loads.
 * Save progress is written before a screen is loaded, and static selection state, such as
 * highlightType, the kept world and level, and the single-player or co-op type, is set first too.
 * Wherever the Horizontal axis is pushed, it is set back to 0 after one frame so it is not left
 * held.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SelectionTests : EngineTest
{
    /// <summary>
    /// The object currently selected by the event system, which is how the tests tell which level
    /// or button has focus.
    /// </summary>
    static GameObject Selected() { return EventSystem.current.currentSelectedGameObject; }

    /// <summary>
    /// The unlocked arguments are read as world, level pairs, each saved with value 0 before the
    /// selection scene is loaded and given one frame.
    /// </summary>
    static void OpenLevelSelection(LevelSelectionButtonHandler.HighlightButtonType highlight, params int[] unlocked)
    {
        Scenes.RegisterAll();
        for (int i = 0; i < unlocked.Length; i += 2) Scenes.Save.saveLevelProgress(unlocked[i], unlocked[i + 1], 0);
        LevelSelectionButtonHandler.highlightType = highlight;
        LevelSelectionSpMpChangeHandler.type = GameModeType.Singleplayer;
        EngineLoop.LoadScene("1LevelsSelection");
        EngineLoop.Step();
    }

    [Fact]
    public void LevelSelectionOpensOnTheLatestLevelAndConfirmLoadsItWithItsObjective()
    {
        OpenLevelSelection(LevelSelectionButtonHandler.HighlightButtonType.ContinueLevel, 0, 1, 0, 2);
        // Saved after the screen is open and before Return; the level that loads must carry the
        // Collect objective.
        Scenes.Save.saveLevelProgress(0, 2, 1);

        Assert.Equal("Level2", Selected().name);
        Assert.Equal("World0", Selected().transform.parent.name);

        Program.Press(KeyCode.Return);
        Assert.True(Program.RunUntilScene("W0L2", 2f));
        Assert.Equal(LevelObjectiveType.Collect, SaveControllerSingleton.Instance.actualLevelObjectveType);
    }

    [Fact]
    public void LockedLevelCannotBeStarted()
    {
        OpenLevelSelection(LevelSelectionButtonHandler.HighlightButtonType.ContinueLevel, 0, 1);
        GameObject locked = GameObject.Find("Level2");
        // Level 2 was never saved, so its button is not interactable, and confirming it even when
        // selected by hand leaves the selection scene active.
        Assert.False(locked.GetComponent<Button>().interactable);

        EventSystem.current.SetSelectedGameObject(locked);
        Program.Press(KeyCode.Return);
        EngineLoop.Run(1f);

        Assert.Equal("1LevelsSelection", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PagingStopsAtTheEndsOfTheReachedWorlds()
    {
        // World 1 is the furthest reached, so the screen opens there; PageDown cannot go further,
        // PageUp goes to World0's Level1, and a second PageUp stays in World 0.
        OpenLevelSelection(LevelSelectionButtonHandler.HighlightButtonType.ContinueLevel, 0, 1, 0, 2, 1, 1);
        Assert.Equal("World1", Selected().transform.parent.name);

        Program.Press(KeyCode.PageDown);
        EngineLoop.Run(1f);
        Assert.Equal("World1", Selected().transform.parent.name);

        Program.Press(KeyCode.PageUp);
        EngineLoop.Run(1f);
        Assert.Equal("Level1", Selected().name);
        Assert.Equal("World0", Selected().transform.parent.name);

        Program.Press(KeyCode.PageUp);
        EngineLoop.Run(1f);
        Assert.Equal("World0", Selected().transform.parent.name);
    }

    [Fact]
    public void WithoutAKeptLevelTheLatestLevelReachedIsSelected()
    {
        // The kept world and level are static properties reset through reflection, so no earlier
        // test's choice carries over; with none kept, the latest level reached, Level2, is
        // expected selected.
        typeof(LevelSelectionButtonHandler).GetProperty("WorldIdKeeper").SetValue(null, 0);
        typeof(LevelSelectionButtonHandler).GetProperty("LevelIdKeeper").SetValue(null, 0);
        OpenLevelSelection(LevelSelectionButtonHandler.HighlightButtonType.StoryLevel, 0, 1, 0, 2);

        Assert.Equal("Level2", Selected().name);
    }

    [Fact]
    public void SwitchingToCoopReloadsTheScreenAndCoopPlaysClassic()
    {
        OpenLevelSelection(LevelSelectionButtonHandler.HighlightButtonType.ContinueLevel, 0, 1);
        Scenes.Save.saveLevelProgress(0, 1, 1);
        EngineLoop.Build(() => Scenes.Make("ModeSwitch").AddComponent<LevelSelectionSpMpChangeHandler>());
        EngineLoop.Step();

        // X switches the static mode to co-op and reloads the selection scene; confirming then
        // loads the MP variant of level 1 with the Classic objective.
        Program.Press(KeyCode.X);
        Assert.Equal(GameModeType.Coop, LevelSelectionSpMpChangeHandler.type);
        Assert.True(Program.RunUntilScene("1LevelsSelection", 1f));
        EngineLoop.Step();
        Program.Press(KeyCode.Return);

        Assert.True(Program.RunUntilScene("W0L1MP", 2f));
        Assert.Equal(LevelObjectiveType.Classic, SaveControllerSingleton.Instance.actualLevelObjectveType);
        // The static mode is put back to single-player because static fields outlive the test.
        LevelSelectionSpMpChangeHandler.type = GameModeType.Singleplayer;
    }

    static Text UIText(string name, Transform parent)
    {
        return UI(name, parent).AddComponent<Text>();
    }

    [Fact]
    public void LevelSelectionTextsAndBadgesFollowTheSave()
    {
        Scenes.RegisterAll();
        // Level 1 gets values 0, 1 and 2, level 2 only 0; the screen is expected to show 2 points
        // and the collect badge on level 1 only.
        foreach (int value in new[] { 0, 1, 2 }) Scenes.Save.saveLevelProgress(0, 1, value);
        Scenes.Save.saveLevelProgress(0, 2, 0);
        Sprite spIcon = new Sprite { name = "sp", rect = new Rect(0f, 0f, 64f, 32f) };
        EngineLoop.RegisterScene("1LevelsSelection", () =>
        {
            Scenes.LevelSelection();
            GameObject.Find("GameController").AddComponent<CanvasLanguageController>().engText = Scenes.English;
            Transform canvas = GameObject.Find("LevelSelectionCanvas").transform;
            // Ids 2 and 18 are listed in level order: Level2 is highlighted first and shows Second
            // steps, and after moving left Level1 shows First steps.
            UIText("LevelName", canvas).gameObject.AddComponent<LevelSelectionLevelNameChanger>().levelsTextId = new List<int> { 2, 18 };
            LevelSelectionObjectivesInfoText hint = UIText("Hint", canvas).gameObject.AddComponent<LevelSelectionObjectivesInfoText>();
            hint.spLevelNotFinishedId = 20; hint.itemsNotFoundId = 21; hint.timeTrialNotBeatenId = 22; hint.timeTrialBeatenText = 23;
            GameObject points = UI("Points", canvas);
            UIText("PointsText", points.transform).gameObject.AddComponent<LevelsSelectionPointsInfoText>();
            Image pointsIcon = UI("PointsIcon", points.transform).AddComponent<Image>();
            pointsIcon.sprite = new Sprite { texture = new Texture2D { width = 40 } };
            pointsIcon.gameObject.AddComponent<LevelSelectionPointImgAdjuster>();
            Image mode = UI("Mode", canvas).AddComponent<Image>();
            mode.gameObject.AddComponent<LevelSelectionModeIndicator>().spImg = spIcon;
            UIText("SwitchText", canvas).gameObject.AddComponent<LevelSelectionSPMPIdentificatorText>().switchToMpTextId = 24;
            Scenes.Make("SpMp").AddComponent<LevelSelectionSpMpChangeHandler>();
            foreach (string level in new[] { "Level1", "Level2" })
            {
                GameObject badge = UI("CollectBadge", GameObject.Find("World0").transform.Find(level));
                badge.AddComponent<LevelSelectionButtonOverlayNotification>().objectiveToDisplay = LevelObjectiveType.Collect;
            }
        });
        LevelSelectionButtonHandler.highlightType = LevelSelectionButtonHandler.HighlightButtonType.ContinueLevel;
        LevelSelectionSpMpChangeHandler.type = GameModeType.Singleplayer;
        EngineLoop.LoadScene("1LevelsSelection");
        EngineLoop.Step();

        Assert.Equal("Second steps", GameObject.Find("LevelName").GetComponent<Text>().text);
        Assert.Equal("Finish the level", GameObject.Find("Hint").GetComponent<Text>().text);
        Assert.Equal("2× ", GameObject.Find("PointsText").GetComponent<Text>().text);
        Assert.Equal(spIcon, GameObject.Find("Mode").GetComponent<Image>().sprite);
        // The mode image takes the single-player sprite and is sized to that sprite's rect, 64 by
        // 32.
        Assert.Equal(new Vector2(64f, 32f), ((RectTransform)GameObject.Find("Mode").transform).sizeDelta);
        Assert.Equal("Switch to co-op", GameObject.Find("SwitchText").GetComponent<Text>().text);
        // Expected x is 3 × 14 × 0.5 / 2 + 20 + 20 = 10.5 + 40 = 50.5, the first term using the 3
        // characters of the points text.
        Assert.Equal(3 * 14 * 0.5f / 2f + 20f + 20f, GameObject.Find("PointsIcon").transform.localPosition.x, 3);
        Assert.True(GameObject.Find("World0").transform.Find("Level1/CollectBadge").gameObject.activeSelf);
        Assert.False(GameObject.Find("World0").transform.Find("Level2/CollectBadge").gameObject.activeSelf);

        // Moving left to Level1 changes both texts; Level1 has values 1 and 2 saved, and its hint
        // asks to beat the time.
        Input.SetAxis("Horizontal", -1f);
        EngineLoop.Step();
        Input.SetAxis("Horizontal", 0f);
        EngineLoop.Step();
        Assert.Equal("First steps", GameObject.Find("LevelName").GetComponent<Text>().text);
        Assert.Equal("Beat the time", GameObject.Find("Hint").GetComponent<Text>().text);
    }

    [Fact]
    public void NextWorldButtonOpensTheNextWorldOnceTheLastLevelIsFinished()
    {
        Scenes.RegisterAll();
        // Both world 0 levels are saved with 0 and then 1, and world 1 level 1 with 0, so the
        // next-world arrow beside level 2 must be interactable.
        foreach (int level in new[] { 1, 2 }) { Scenes.Save.saveLevelProgress(0, level, 0); Scenes.Save.saveLevelProgress(0, level, 1); }
        Scenes.Save.saveLevelProgress(1, 1, 0);
        LevelSelectionNextWorldButton next = null;
        EngineLoop.RegisterScene("1LevelsSelection", () =>
        {
            Scenes.LevelSelection();
            GameObject arrow = UI("NextWorld", GameObject.Find("World0").transform);
            arrow.transform.localPosition = new Vector3(800f, 0f, 0f);
            arrow.AddComponent<Image>();
            arrow.AddComponent<Button>();
            next = arrow.AddComponent<LevelSelectionNextWorldButton>();
            next.type = LevelSelectionNextWorldButton.Type.NextWorld;
        });
        // Keeps level 2 of world 0 as the story level, so selection starts on level 2.
        typeof(LevelSelectionButtonHandler).GetProperty("WorldIdKeeper").SetValue(null, 0);
        typeof(LevelSelectionButtonHandler).GetProperty("LevelIdKeeper").SetValue(null, 2);
        LevelSelectionButtonHandler.highlightType = LevelSelectionButtonHandler.HighlightButtonType.StoryLevel;
        EngineLoop.LoadScene("1LevelsSelection");
        EngineLoop.Step();
        Assert.True(next.GetComponent<Button>().interactable);

        // One push right from there must move the selection into World1 after a second of running.
        Input.SetAxis("Horizontal", 1f);
        EngineLoop.Step();
        Input.SetAxis("Horizontal", 0f);
        EngineLoop.Run(1f);

        Assert.Equal("World1", Selected().transform.parent.name);
    }

    /// <summary>
    /// Builds a minigames screen in place, with LAB1 needing 0 points, LAB2 needing 3, and a
    /// Deathmatch button tied to world id 1. Level 1 of each of the first worldsOpened worlds is
    /// saved with 0, and world 0 level 1 gets points distinct values from 10 upward. Returns the
    /// description text so tests can read it.
    /// </summary>
    static Text BuildMinigamesSelection(int points, int worldsOpened)
    {
        Scenes.RegisterAll();
        for (int w = 0; w < worldsOpened; w++) Scenes.Save.saveLevelProgress(w, 1, 0);
        for (int i = 0; i < points; i++) Scenes.Save.saveLevelProgress(0, 1, 10 + i);
        // Highlighted world and level are static and reset to 0 before the screen is built.
        MinigamesLevelSelectionHandler.highlightedWorldId = 0;
        MinigamesLevelSelectionHandler.highlightedLevelId = 0;
        Text description = null;
        EngineLoop.Build(() =>
        {
            Scenes.SaveController();
            GameObject game = Scenes.GameController();
            game.AddComponent<CanvasLanguageController>().engText = Scenes.English;
            GameObject canvas = new GameObject("MinigamesCanvas", typeof(RectTransform));
            canvas.AddComponent<CanvasScaler>();
            canvas.AddComponent<UISoundsContainer>();
            canvas.AddComponent<LevelSelectionButtonPreferences>();
            LaboratoryUnlockPointsContainer unlocks = ScriptableObject.CreateInstance<LaboratoryUnlockPointsContainer>();
            unlocks.laboratoryPoints = new System.Collections.Generic.List<LaboratoryUnlockPointsContainer.LaboratoryPointsData>
            {
                new LaboratoryUnlockPointsContainer.LaboratoryPointsData { levelName = "LAB1", pointsRequied = 0 },
                new LaboratoryUnlockPointsContainer.LaboratoryPointsData { levelName = "LAB2", pointsRequied = 3 },
            };
            canvas.AddComponent<MinigamesSelectionLaboratoryPointsController>().laboratoryPointsContainer = unlocks;
            GameObject worlds = UI("Worlds", canvas.transform);
            worlds.AddComponent<MinigamesLevelSelectionHandler>().changingSpeed = 3840f;
            GameObject lab = UI("Lab", worlds.transform);
            for (int i = 1; i <= 2; i++)
            {
                GameObject b = UI("LAB" + i, lab.transform);
                b.transform.localPosition = new Vector3(200f * i, 0f, 0f);
                b.AddComponent<Image>();
                Button button = b.AddComponent<Button>();
                MinigamesSelectionLaboratoryButtonHandler handler = b.AddComponent<MinigamesSelectionLaboratoryButtonHandler>();
                handler.minigameSceneName = "W9LAB" + i;
                // Each lab button's click calls its handler's loadMinigame, so confirming a lab
                // button runs the handler.
                button.onClick.AddListener(handler.loadMinigame);
            }
            GameObject arrow = UI("ToCompetitive", lab.transform);
            arrow.transform.localPosition = new Vector3(600f, 0f, 0f);
            arrow.AddComponent<Button>();
            arrow.AddComponent<MinigamesSelectionWorldChangingButtons>().type = MinigamesSelectionWorldChangingButtons.Type.NextWorld;
            MinigamesSelectionDMTopPanelPicker panel = UI("DmPanel", canvas.transform).AddComponent<MinigamesSelectionDMTopPanelPicker>();
            panel.frontTopImage = UI("Front", panel.transform).AddComponent<Image>();
            panel.backTopImage = UI("Back", panel.transform).AddComponent<Image>();
            panel.lockedPanelSprite = new Sprite { name = "locked" };
            panel.unlockedPanelSprite = new Sprite { name = "unlocked" };
            panel.worldSprites = new List<Sprite> { new Sprite { name = "city" } };
            MinigamesSelectionLevelDescriptionText text = UI("Description", lab.transform).AddComponent<MinigamesSelectionLevelDescriptionText>();
            description = text.gameObject.AddComponent<Text>();
            text.gameMode = GameModeType.Laboratory;
            // Text ids 31, 32 and 33 serve LAB1, LAB2 and the locked state;
            // appendPointsOnLockedText adds the required points to the locked text.
            text.appendPointsOnLockedText = true;
            text.L1TextId = 31; text.L2TextId = 32; text.lockedTextId = 33;
            GameObject competitive = UI("Competitive", worlds.transform);
            competitive.transform.localPosition = new Vector3(1920f, 0f, 0f);
            GameObject dm = UI("Deathmatch", competitive.transform);
            dm.AddComponent<Image>();
            Button dmButton = dm.AddComponent<Button>();
            MinigamesSelectionCompetetivesButtonHandler dmHandler = dm.AddComponent<MinigamesSelectionCompetetivesButtonHandler>();
            // The deathmatch button is tied to world id 1, so it depends on whether world 1 was
            // opened.
            dmHandler.worldIdUnlocker = 1;
            dmHandler.sceneName = "DM1";
            dmButton.onClick.AddListener(dmHandler.loadCompetitive);
        });
        EngineLoop.Step();
        return description;
    }

    [Fact]
    public void MinigamesSelectionDescribesTheHighlightedLabAndLoadsIt()
    {
        // Three points meet LAB2's requirement of 3 and two opened worlds include world 1; LAB1
        // starts selected, and the top panel shows the unlocked sprite over the city sprite.
        Text description = BuildMinigamesSelection(3, 2);
        Assert.Equal("LAB1", Selected().name);
        Assert.Equal("unlocked", GameObject.Find("Front").GetComponent<Image>().sprite.name);
        Assert.Equal("city", GameObject.Find("Back").GetComponent<Image>().sprite.name);

        Input.SetAxis("Horizontal", 1f);
        EngineLoop.Step();
        Input.SetAxis("Horizontal", 0f);
        EngineLoop.Step();
        Assert.Equal("LAB2", Selected().name);
        // After one push right, LAB2 is selected and described by its own text, and Return loads
        // its scene.
        Assert.Equal("Lab two", description.text);

        Program.Press(KeyCode.Return);
        Assert.True(Program.RunUntilScene("W9LAB2", 2f));
    }

    [Fact]
    public void LockedMinigamesDoNotStart()
    {
        // Two points are one short of LAB2's 3, and only world 0 is opened.
        Text description = BuildMinigamesSelection(2, 1);
        EventSystem.current.SetSelectedGameObject(GameObject.Find("LAB2"));
        // Selecting LAB2 by hand shows the locked text with the required points appended; Return
        // is pressed on it, and the panel reads locked.
        Assert.Equal("Locked, points needed: 3.", description.text);
        Program.Press(KeyCode.Return);
        Assert.Equal("locked", GameObject.Find("Front").GetComponent<Image>().sprite.name);

        // Pushing right from LAB2 reaches Deathmatch after a second, and Return is pressed there
        // too.
        Input.SetAxis("Horizontal", 1f);
        EngineLoop.Step();
        Input.SetAxis("Horizontal", 0f);
        EngineLoop.Run(1f);
        Assert.Equal("Deathmatch", Selected().name);
        Program.Press(KeyCode.Return);
        EngineLoop.Run(1f);

        // The active scene is neither W9LAB2 nor DM1, so neither locked confirmation loaded a
        // scene.
        Assert.Equal("", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
