/*
 * Builds in code every object the registered scenes hold, with their inspector values. RegisterAll
 * must run before any builder, because each builder reads the static shared assets it fills: the
 * level list, progression, save system, player controls, mixer group, input data and English text.
 * RegisterAll then ties each scene name to its builder through EngineLoop, with one Level builder
 * for every single-player scene in the level list. The builders share small helpers (Camera,
 * InputSystem, GameController, SaveController, Sound), so the scenes get the same camera, event
 * system and save controller. Level reads the active scene's name only to choose the level-name
 * text id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// What each scene the example visits holds: its objects and their inspector values, and the
/// shared assets (the level list, the progression, the save system). Tests use these builders too.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The level list. LevelSelection asks it for the last world id and each world's last level id,
    /// and RegisterAll registers a builder under each single-player scene name in it.
    /// </summary>
    public static ScenesDataContainer ScenesData;
    /// <summary>
    /// One progression object shared by the save controller, the loading controller, the main menu
    /// loader and every objective, and it points at ScenesData.
    /// </summary>
    public static LevelProgressionContainer Progression;
    public static SaveSystem Save;
    /// <summary>
    /// Two control sets. InputSystem gives both to the input module, and the level's player uses
    /// the first.
    /// </summary>
    public static PlayerControlsScriptableObject[] PlayerControls;
    /// <summary>
    /// Sound and Music route audio to this group, and the in-game volume slider drives its mixer.
    /// </summary>
    public static AudioMixerGroup SoundGroup;
    public static TextAsset English;
    /// <summary>
    /// Given to the splash scene's NXRoot module.
    /// </summary>
    public static PersistInputDataContainer InputData;
    /// <summary>The language file's id of each level's name.</summary>
    public static readonly Dictionary<string, int> LevelNameIds = new Dictionary<string, int> { { "W0L1", 2 }, { "W0L2", 18 }, { "W1L1", 19 } };

    /// <summary>Makes the shared assets and registers every scene's builder.</summary>
    public static void RegisterAll()
    {
        // Every builder reads these static fields, so this must run before any scene is built.
        ScenesData = ScriptableObject.CreateInstance<ScenesDataContainer>();
        // World 0 holds levels 1 and 2 and world 1 holds level 1. Level ids start at 1 within each
        // world, and each entry names its single- and multiplayer scene.
        ScenesData.levels = new List<LevelData>
        {
            new LevelData { worldId = 0, levelId = 1, spSceneName = "W0L1", mpSceneName = "W0L1MP" },
            new LevelData { worldId = 0, levelId = 2, spSceneName = "W0L2", mpSceneName = "W0L2MP" },
            new LevelData { worldId = 1, levelId = 1, spSceneName = "W1L1", mpSceneName = "W1L1MP" },
        };
        Progression = ScriptableObject.CreateInstance<LevelProgressionContainer>();
        // The progression reads the same three levels through this reference.
        Progression.scenesDataContainer = ScenesData;
        Save = ScriptableObject.CreateInstance<SaveSystem>();
        PlayerControls = new[] { ScriptableObject.CreateInstance<PlayerControlsScriptableObject>(), ScriptableObject.CreateInstance<PlayerControlsScriptableObject>() };
        SoundGroup = new AudioMixerGroup { audioMixer = new AudioMixer() };
        InputData = ScriptableObject.CreateInstance<PersistInputDataContainer>();
        // Reads data/english.txt before any scene is registered. If the file is missing,
        // File.ReadAllText throws here and registration stops with no scene registered.
        English = Data("english.txt");

        // Each scene name is tied to its builder. The names must match the ones other code loads,
        // such as the loading scene name given to the music player.
        EngineLoop.RegisterScene("splash", Splash);
        EngineLoop.RegisterScene("3LoadingScene", Loading);
        EngineLoop.RegisterScene("0Main_menu", MainMenu);
        EngineLoop.RegisterScene("1LevelsSelection", LevelSelection);
        // Only single-player scene names are registered here. All three levels share the one Level
        // builder.
        foreach (LevelData level in ScenesData.levels) EngineLoop.RegisterScene(level.spSceneName, Level);
    }

    /// <summary>A text asset of the game's, from data/.</summary>
    public static TextAsset Data(string file)
    {
        // The path is resolved against the program's base directory, not the working directory, so
        // data/ must sit beside the built program.
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file)));
    }

    /// <summary>
    /// The tag is set only when one is given. SetParent with false keeps the child's local
    /// position, rotation and scale.
    /// </summary>
    public static GameObject Make(string name, string tag = null, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    public static void Splash()
    {
        // Splash adds its own camera and save controller but no event system.
        Camera();
        SaveController();
        Make("NXRoot").AddComponent<NXRootModule>().Game = InputData;
        Make("FrameRate").AddComponent<FrameRateSettings>();
        Canvas canvas = Make("SplashCanvas").AddComponent<Canvas>();
        canvas.gameObject.AddComponent<UIAssignCameraToCanvas>().UiCameraTag = "";
        VersionSystemSingleton version = canvas.gameObject.AddComponent<VersionSystemSingleton>();
        version.versionLabel = Make("Version", null, canvas.transform).AddComponent<Text>();
        // version.txt is read while the scene is built, so a missing file throws here.
        version.versionInfo = Data("version.txt");
        SplashScreenController splash = Make("SplashScreen").AddComponent<SplashScreenController>();
        splash.splash = new[] { Make("Logo1").AddComponent<Image>(), Make("Logo2").AddComponent<Image>() };
    }

    public static void Loading()
    {
        // Loading builds no save controller and no input.
        Camera();
        GameObject controller = Make("LoadingController");
        // The controller gets the shared progression and shows its text after 0.5.
        LoadingSceneController loading = controller.AddComponent<LoadingSceneController>();
        loading.levelProgression = Progression;
        loading.loadingTextAppearTimer = 0.5f;
        loading.loadingText = Make("LoadingText").AddComponent<Text>();
        controller.AddComponent<SteamAchievements>();
    }

    public static void MainMenu()
    {
        // Camera returns the camera object, so the enter transition can be added to it directly.
        Camera().AddComponent<TransitionEnterWithProCamera2D>();
        SaveController();
        EventSystem events = InputSystem();
        // Finds the camera by the name Camera gives it and ties its input disabling to the
        // NXInputModule that InputSystem just added.
        GameObject.Find("Main Camera").AddComponent<TransitionDisableInput>().nxInputModule = events.GetComponent<NXInputModule>();
        // Tagged GameController, the value of Tags.GAME_CONTROLLER_TAG.
        GameObject menu = Make("MainMenu", "GameController");
        Sound(menu);
        Music();
        MainMenuSceneLoader loader = menu.AddComponent<MainMenuSceneLoader>();
        loader.levelProgressionContainer = Progression;
        // World 0, level 1 is the first entry of the level list, W0L1.
        loader.firstWorldId = 0;
        loader.firstLevelId = 1;
        menu.AddComponent<InputController>();
        Button story = Make("StoryButton").AddComponent<Button>();
        story.onClick.AddListener(loader.runStoryLine);
        // The story button is the event system's first selection, so navigation starts on it.
        events.firstSelectedGameObject = story.gameObject;
    }

    /// <summary>The persistent music player: a playlist for the menu and one per world.</summary>
    public static void Music()
    {
        GameObject player = Make("MusicPlayer");
        player.AddComponent<AudioSource>().outputAudioMixerGroup = SoundGroup;
        MusicPlaylistManager music = player.AddComponent<MusicPlaylistManager>();
        // One playlist per key: 0M for the menu, then W0 and W1. W0 has two songs and the others
        // one each.
        music.scenesMusicSelector = new List<MusicPlaylistManager.ScenesSoundContainer>
        {
            new MusicPlaylistManager.ScenesSoundContainer { worldId = "0M", musicbg = new[] { new AudioClip("menu-song", 60f) } },
            new MusicPlaylistManager.ScenesSoundContainer { worldId = "W0", musicbg = new[] { new AudioClip("w0-song1", 90f), new AudioClip("w0-song2", 90f) } },
            new MusicPlaylistManager.ScenesSoundContainer { worldId = "W1", musicbg = new[] { new AudioClip("w1-song1", 90f) } },
        };
        music.muteOnScenes = new List<string> { "EndGameCredits" };
        // Must equal the registered loading scene name, 3LoadingScene.
        music.loadingSceneName = "3LoadingScene";
        music.fadeSpeed = 4f;
        // A new settings asset on each call, holding one crackle clip at volume 0.3.
        music.vinylGlobalSettings = ScriptableObject.CreateInstance<VinylEffectGlobalSettingsContainer>();
        music.vinylGlobalSettings.vinylClips = new List<AudioClip> { new AudioClip("crackle", 60f) };
        music.vinylGlobalSettings.vinylVolume = 0.3f;
    }

    /// <summary>The level selection screen: a strip of worlds, each with a button per level.</summary>
    public static void LevelSelection()
    {
        // No Camera call here, because GameController already makes the camera and the input
        // system.
        SaveController();
        Sound(GameController());
        // Created with a RectTransform from the start, since Make would give a plain Transform.
        GameObject canvas = new GameObject("LevelSelectionCanvas", typeof(RectTransform));
        canvas.AddComponent<CanvasScaler>();
        canvas.AddComponent<UISoundsContainer>();
        LevelSelectionButtonPreferences preferences = canvas.AddComponent<LevelSelectionButtonPreferences>();
        preferences.enabledButtonImg = new Sprite { name = "enabled" };
        preferences.disabledButtonImg = new Sprite { name = "disabled" };
        GameObject worlds = new GameObject("Worlds", typeof(RectTransform));
        worlds.transform.SetParent(canvas.transform, false);
        // The changing speed is 3840, twice the 1920 spacing of the strips.
        worlds.AddComponent<WorldsChangingBehaviour>().changingSpeed = 3840f;
        // One strip for each world id from 0 through the last world id, inclusive.
        for (int world = 0; world <= ScenesData.getLastWorldId(); world++)
        {
            GameObject strip = new GameObject("World" + world, typeof(RectTransform));
            strip.transform.SetParent(worlds.transform, false);
            // Strips sit 1920 apart, so world 1's strip is at x 1920 and world 0's at x 0.
            strip.transform.localPosition = new Vector3(1920f * world, 0f, 0f);
            // Level ids start at 1. If a world's last level id is below 1, its strip gets no
            // buttons.
            for (int level = 1; level <= ScenesData.getLastLevelIdInWorld(world); level++)
            {
                GameObject button = new GameObject("Level" + level, typeof(RectTransform));
                button.transform.SetParent(strip.transform, false);
                // Buttons step by 200: level 1 at x 200 and level 2 at x 400.
                button.transform.localPosition = new Vector3(200f * level, 0f, 0f);
                button.AddComponent<Image>();
                Button levelButton = button.AddComponent<Button>();
                LevelSelectionButtonHandler handler = button.AddComponent<LevelSelectionButtonHandler>();
                // Only the level id is set. The world shows only in which strip the button sits
                // under.
                handler.levelId = level;
                levelButton.onClick.AddListener(handler.loadLevel);
            }
        }
    }

    /// <summary>A level as the game holds it: controllers, the room with its furniture, a player and the exit.</summary>
    public static void Level()
    {
        // The same objects are built for whichever level scene is active.
        SaveController();
        GameObject game = GameController();
        game.AddComponent<ObjectivePicker>();
        game.AddComponent<WalkthroughObjectiveController>();
        game.AddComponent<CollectObjectsObjectiveController>();
        TimeTrialObjectiveController timeTrial = game.AddComponent<TimeTrialObjectiveController>();
        timeTrial.timeObjective = 20f;
        timeTrial.timerSound = new AudioClip("timer", 10f);
        timeTrial.outOfTimeSound = new AudioClip("out-of-time", 1f);
        timeTrial.newBestTimeSound = new AudioClip("new-best-time", 2f);
        AudioClip completed = new AudioClip("level-completed", 2f), failed = new AudioClip("level-failed", 2f);
        // GetComponents returns every component deriving from ObjectiveBase on the controller, so
        // those get one progression, the same two end sounds and volume 0.8. The loop must run
        // after all objectives are added.
        foreach (ObjectiveBase objective in game.GetComponents<ObjectiveBase>())
        {
            objective.levelProgress = Progression;
            objective.levelCompletedSound = completed;
            objective.levelFailedSound = failed;
            objective.endGameEffectVolume = 0.8f;
        }
        LevelDamageLimitController limit = game.AddComponent<LevelDamageLimitController>();
        // A damage objective of 20 and a restart delay of 2.
        limit.DamageObjective = 20;
        limit.RestartDelay = 2f;
        Sound(game);
        game.AddComponent<SteamAchievements>();
        game.AddComponent<CanvasLanguageController>().engText = English;
        GameObject levelName = Make("LevelName");
        levelName.AddComponent<Text>();
        int nameId;
        // TryGetValue leaves nameId at 0 when the active scene's name is not in LevelNameIds. For
        // example, W0L2 gives 18.
        LevelNameIds.TryGetValue(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, out nameId);
        levelName.AddComponent<TextLanguageSelector>().textId = nameId;

        // Tagged Room, the value of Tags.ROOM_OBJECT_TAG.
        GameObject room = Make("Room", "Room");
        room.AddComponent<Rigidbody2D>();
        room.AddComponent<BoxCollider2D>().size = new Vector2(4f, 3f);
        room.AddComponent<SpriteRenderer>();
        RoomDamageHandler damage = room.AddComponent<RoomDamageHandler>();
        damage.DamageDelayOnStart = 0.5f;
        damage.objectsToDisable = new List<GameObject>();
        damage.wallChunks = new List<RoomDamageHandler.WallChunksChanger>();
        damage.roomChunksToEnable = Make("RoomChunks", null, room.transform);
        damage.defaultWallChunks = EngineLoop.Prefab(Make("WallChunks"));
        // The room's inner trigger, a child of the room tagged RoomSpace.
        GameObject space = Make("RoomSpace", "RoomSpace", room.transform);
        space.AddComponent<BoxCollider2D>().isTrigger = true;
        space.AddComponent<RoomSpaceCheck>();
        // The chair and table sit at local x -1 and 1, inside the room.
        Furniture("Chair", room.transform, new Vector3(-1f, 0f, 0f));
        Furniture("Table", room.transform, new Vector3(1f, 0f, 0f));
        // Exit triggers at local x -1.5 and 1.5 both fall inside the room's 4-wide collider, whose
        // half-width is 2.
        foreach (float x in new[] { -1.5f, 1.5f })
        {
            GameObject trigger = Make("ExitTrigger", "ExitTrigger", room.transform);
            trigger.transform.localPosition = new Vector3(x, 0f, 0f);
            trigger.AddComponent<BoxCollider2D>().isTrigger = true;
            trigger.AddComponent<OnRoomTriggerHandler>();
        }

        GameObject collectibles = Make("Collectibles", "Collectibles");
        for (int i = 0; i < 2; i++)
        {
            GameObject item = Make("Vinyl" + i, null, collectibles.transform);
            // For i = 0 and 1 the vinyls sit at world x 3 and 6, y 2. The parent stays at the
            // origin.
            item.transform.position = new Vector3(3f + 3f * i, 2f, 0f);
            item.AddComponent<BoxCollider2D>().isTrigger = true;
            item.AddComponent<SpriteRenderer>();
            Make("Disc", null, item.transform).AddComponent<SpriteRenderer>();
            item.AddComponent<CollectiblesStatus>().afterCollectEffectDuration = 0.2f;
        }

        // Jim starts at x -3, left of the room, and the exit is at x 10.
        GameObject player = Make("Jim", "Player");
        player.transform.position = new Vector3(-3f, 0f, 0f);
        player.AddComponent<Rigidbody2D>().drag = 2f;
        player.AddComponent<BoxCollider2D>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.MovementSpeed = 20f;
        // Uses the first control set, the first entry of NXInputModule.Players.
        movement.Player = PlayerControls[0];
        player.AddComponent<PlayerIdentification>().playerType = PlayerColorEnum.JIM;

        GameObject exit = Make("Exit", "Exit");
        exit.transform.position = new Vector3(10f, 0f, 0f);
        // The scale of 5 on x and y also scales the exit's trigger collider.
        exit.transform.localScale = new Vector3(5f, 5f, 1f);
        exit.AddComponent<BoxCollider2D>().isTrigger = true;
        exit.AddComponent<ExitTriggerDetector>();

        GameObject hud = new GameObject("IngameUICanvas", typeof(RectTransform));
        GameObject line = new GameObject("DamageLine", typeof(RectTransform));
        line.transform.SetParent(hud.transform, false);
        ((RectTransform)line.transform).sizeDelta = new Vector2(400f, 20f);
        // The slider is a child of the 400 by 20 damage line, which is also handed to it as
        // dmgLine.
        GameObject slider = new GameObject("DamageSlider", typeof(RectTransform));
        slider.transform.SetParent(line.transform, false);
        slider.AddComponent<Image>();
        Make("DamageText", null, slider.transform).AddComponent<Text>();
        UITopPanelDmgSlider damageSlider = slider.AddComponent<UITopPanelDmgSlider>();
        damageSlider.dmgLine = (RectTransform)line.transform;
        GameObject collectInfo = Make("CollectInfo", null, hud.transform);
        collectInfo.AddComponent<Text>();
        collectInfo.AddComponent<UITopPanelCollectInfo>();
        GameObject timeCounter = Make("TimeCounter", null, hud.transform);
        timeCounter.AddComponent<Text>();
        // Like 25 below, this id indexes the language file, as LevelNameIds does.
        timeCounter.AddComponent<UITopPanelTimeTrialCounter>().outOfTimeTextId = 10;
        GameObject warning = Make("CollectWarning", null, hud.transform);
        warning.AddComponent<UICollectItemsWarning>().collectItemWarningId = 25;
        Make("WarningText", null, warning.transform).AddComponent<Text>();
        // The result panels hang under the HUD.
        Results(hud.transform);

        // Tagged IngameMenu, the value of Tags.INGAME_MENU_TAG.
        GameObject ingameMenu = Make("IngameMenu", "IngameMenu");
        IngameMenuController menu = ingameMenu.AddComponent<IngameMenuController>();
        menu.MenuCanvas = Make("MenuCanvas", null, ingameMenu.transform);
        menu.mainPanel = Make("MainPanel", null, menu.MenuCanvas.transform);
        menu.soundPanel = Make("SoundPanel", null, menu.MenuCanvas.transform);
        ingameMenu.AddComponent<UISoundsContainer>();
        menu.openMenuSound = new AudioClip("menu-open", 0.3f);
        menu.closeMenuSound = new AudioClip("menu-close", 0.3f);
        Button resume = Make("Continue", null, menu.mainPanel.transform).AddComponent<Button>();
        resume.onClick.AddListener(menu.ContinueButtonAction);
        Slider music = Make("MusicVolume", null, menu.soundPanel.transform).AddComponent<Slider>();
        IngameMenuSoundController volume = music.gameObject.AddComponent<IngameMenuSoundController>();
        volume.mixer = SoundGroup.audioMixer;
        // The slider changes the shared mixer's parameter named by
        // GlobalSoundGameController.musicMixerTag, through changeMusicVolume.
        volume.mixerParamName = GlobalSoundGameController.musicMixerTag;
        music.onValueChanged.AddListener(volume.changeMusicVolume);

        SoundsIDContainer sounds = Make("SoundContainer", "SoundContainer").AddComponent<SoundsIDContainer>();
        // One pair: Wood with Metal gives the wood-on-metal clip.
        sounds.soundID = new List<SoundsIDContainer.SoundID>
        {
            new SoundsIDContainer.SoundID { firstSoundType = SoundType.Wood, secondSoundType = SoundType.Metal, sourceSounds = new List<AudioClip> { new AudioClip("wood-on-metal", 0.4f) } },
        };
    }

    /// <summary>The end-of-level panels; the walkthrough one fills integrity and points texts.</summary>
    static void Results(Transform canvas)
    {
        GameObject results = Make("Results", null, canvas);
        UIEndGameResultsPicker picker = results.AddComponent<UIEndGameResultsPicker>();
        picker.laboratoryPointsData = ScriptableObject.CreateInstance<LaboratoryUnlockPointsContainer>();
        // One lab entry: LAB1 needs 3 points.
        picker.laboratoryPointsData.laboratoryPoints = new List<LaboratoryUnlockPointsContainer.LaboratoryPointsData>
        {
            new LaboratoryUnlockPointsContainer.LaboratoryPointsData { levelName = "LAB1", pointsRequied = 3 },
        };
        picker.collectResults = Make("CollectResults", null, results.transform);
        picker.timeTrialResults = Make("TimeTrialResults", null, results.transform);
        picker.walkthroughResults = Make("WalkthroughResults", null, results.transform);
        UIResultsWalkthrough walkthrough = Panel<UIResultsWalkthrough>(picker.walkthroughResults);
        Transform panel = picker.walkthroughResults.transform;
        walkthrough.unlockDmText = PanelText("UnlockDmText", panel);
        // The collect-unlock text sits one level deeper, inside an UnlockCollect text object.
        walkthrough.unlockCollectModeText = PanelText("UnlockCollectText", PanelText("UnlockCollect", panel).transform);
        walkthrough.continueUIComponent = Make("Continue", null, panel);
        walkthrough.backToLevelSelectionNavigation = Make("Back", null, panel);
        // Single- and multiplayer integrity text ids are both 3, the same as the integrityTextId
        // that Panel sets.
        walkthrough.roomIntegrityTextSpId = 3;
        walkthrough.roomIntegrityTextMpId = 3;
        walkthrough.openCollectModeTextId = 8;
        Panel<UIResultsCollect>(picker.collectResults);
        UIResultsTimeTrial timeTrial = Panel<UIResultsTimeTrial>(picker.timeTrialResults);
        timeTrial.timeTrialHeaderText = PanelText("TimeHeader", picker.timeTrialResults.transform);
        timeTrial.goalTimeText = PanelText("GoalTime", picker.timeTrialResults.transform);
        timeTrial.currentTimeText = PanelText("RunTime", picker.timeTrialResults.transform);
        timeTrial.beatenTimeTextId = 9;
        timeTrial.notBeatenTimeTextId = 10;
        timeTrial.goalTimeTextId = 11;
        timeTrial.currentTimeTextId = 12;
        // All three panels start inactive.
        foreach (GameObject shown in new[] { picker.collectResults, picker.timeTrialResults, picker.walkthroughResults }) shown.SetActive(false);
    }

    /// <summary>A results panel with the texts every objective's panel has.</summary>
    static T Panel<T>(GameObject panel) where T : UIResultsBase
    {
        T results = panel.AddComponent<T>();
        // Only the walkthrough panel's texts get no prefix. WalkthroughResults gives PointsText,
        // while TimeTrialResults gives TimeTrialResultsPointsText.
        string prefix = panel.name == "WalkthroughResults" ? "" : panel.name;
        results.finishedHeader = (RectTransform)new GameObject("Header", typeof(RectTransform)).transform;
        results.pointsObtainText = PanelText(prefix + "PointsText", panel.transform);
        results.roomIntegrityText = PanelText(prefix + "IntegrityText", panel.transform);
        results.pointsIndicator = Make(prefix + "PointsIndicator", null, panel.transform);
        // These text ids are the same for every panel type.
        results.integrityTextId = 3;
        results.unlockPointTextId = 4;
        results.unlockLabLevelTextId = 17;
        results.allLaboratoryPointsUnlockedTextId = 6;
        results.getPointOnlyTextId = 7;
        return results;
    }

    /// <summary>
    /// Like Make, but with a RectTransform. It is parented keeping local values and returns the
    /// Text it adds.
    /// </summary>
    static Text PanelText(string name, Transform parent)
    {
        GameObject text = new GameObject(name, typeof(RectTransform));
        text.transform.SetParent(parent, false);
        return text.AddComponent<Text>();
    }

    /// <summary>
    /// Each piece gets a new health asset, which serves both single- and multiplayer. The name
    /// Chair picks FurnitureType.Chair, and any other name picks Table.
    /// </summary>
    static void Furniture(string name, Transform room, Vector3 position)
    {
        GameObject furniture = Make(name, "Furniture", room);
        furniture.transform.localPosition = position;
        furniture.AddComponent<Rigidbody2D>();
        furniture.AddComponent<BoxCollider2D>();
        furniture.AddComponent<SpriteRenderer>();
        FurnitureSharedHealthAsset health = ScriptableObject.CreateInstance<FurnitureSharedHealthAsset>();
        health.furnitureType = name == "Chair" ? FurnitureType.Chair : FurnitureType.Table;
        // Start health is 100 and the damage threshold is 0.3.
        health.startHealth = 100;
        health.maxDmgTreshold = 0.3f;
        FurnitureProperties properties = furniture.AddComponent<FurnitureProperties>();
        properties.spFurnituresProperties = health;
        properties.mpFurnituresProperties = health;
    }

    public static GameObject Camera()
    {
        GameObject cam = Make("Main Camera", "MainCamera");
        // At z -10 the camera stands back from the z 0 plane where every built object sits.
        cam.transform.position = new Vector3(0f, 0f, -10f);
        cam.AddComponent<UnityEngine.Camera>();
        cam.AddComponent<ProCamera2DTransitionsFX>();
        return cam;
    }

    /// <summary>What a screen holds to be played: the camera, the input system and the controller reading it.</summary>
    public static GameObject GameController(string name = "GameController")
    {
        // Camera and input system come with this call, so a caller that also called Camera or
        // InputSystem would get two of each.
        Camera();
        InputSystem();
        // The tag is GameController whatever name is passed.
        GameObject controller = Make(name, "GameController");
        controller.AddComponent<InputController>();
        return controller;
    }

    /// <summary>The save controller: kept across scenes, so the copy in a later scene removes itself.</summary>
    public static void SaveController()
    {
        // Splash, MainMenu, LevelSelection and Level each call this; Loading does not. Each copy
        // gets the shared save system and progression.
        SaveControllerSingleton save = Make("SaveController", "SaveController").AddComponent<SaveControllerSingleton>();
        save.saveSystem = Save;
        save.levelProgressionContainer = Progression;
    }

    /// <summary>The controller's sound settings: the sound pool it makes and the mixer volumes.</summary>
    public static void Sound(GameObject controller)
    {
        GlobalSoundGameController sound = controller.AddComponent<GlobalSoundGameController>();
        // Makes a sound pool starting with 2 audio sources, routed to the shared SoundGroup.
        sound.createSoundPoolObject = true;
        sound.startAmountOfAudioSources = 2;
        sound.soundGroup = SoundGroup;
    }

    public static EventSystem InputSystem()
    {
        // Tagged InputController. The EventSystem is returned so MainMenu can reach the
        // NXInputModule on the same object.
        GameObject input = Make("EventSystem", "InputController");
        EventSystem events = input.AddComponent<EventSystem>();
        // Both players' control sets go to this one input module.
        input.AddComponent<NXInputModule>().Players = PlayerControls;
        return events;
    }
}
