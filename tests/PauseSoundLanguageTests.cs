/*
 * Drives the in-game menu, the sound pool and the text lookup through loaded levels, pressing keys
 * with Program.Press and advancing frames with EngineLoop.Step or Run before each assertion. The
 * menu and the pool are found by tag on each use rather than cached, so objects of a reloaded
 * scene are still reached. Several tests add components inside the LoadLevel callback so they
 * exist from the level's first frame. Engine-wide state such as Time.timeScale and PlayerPrefs is
 * asserted directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Pause menu (J13), sound and music (J14), language and texts (J15).</summary>
public class PauseSoundLanguageTests : EngineTest
{
    /// <summary>
    /// Looks the controller up by the IngameMenu tag on every call, so it follows whichever scene
    /// is loaded.
    /// </summary>
    static IngameMenuController Menu() { return GameObject.FindGameObjectWithTag("IngameMenu").GetComponent<IngameMenuController>(); }

    /// <summary>
    /// Flattens the played lists of all AudioSources on the pool object into one list, so a test
    /// can check that a clip was started without knowing which source took it.
    /// </summary>
    static List<AudioClip> Played()
    {
        return GameObject.FindGameObjectWithTag("SoundPoolManager").GetComponents<AudioSource>().SelectMany(s => s.played).ToList();
    }

    [Fact]
    public void PauseStopsTimeAndContinueResumes()
    {
        MonoBehaviour movement = null;
        // The pause handler is added inside the LoadLevel callback, so it already holds the
        // player's movement when the level starts and the test can expect that movement disabled
        // while paused.
        LoadLevel(() =>
        {
            movement = GameObject.Find("Jim").GetComponent<PlayerMovement>();
            Scenes.Make("PauseHandler").AddComponent<DisableComponentsOnPause>().componentsToDisable = new List<MonoBehaviour> { movement };
        });

        // One Escape press and a single frame are enough to pause: time scale drops to 0, the
        // canvas shows, movement is off and the open sound is played.
        Program.Press(KeyCode.Escape);
        EngineLoop.Step();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Menu().MenuCanvas.activeSelf);
        Assert.False(movement.enabled);
        Assert.Contains(Menu().openMenuSound, Played());

        // Continue is selected through the event system and confirmed with Return, as a player
        // would, rather than by calling the button action.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(GameObject.Find("Continue"));
        Program.Press(KeyCode.Return);
        EngineLoop.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Menu().MenuCanvas.activeSelf);
        Assert.True(movement.enabled);
    }

    [Fact]
    public void RestartReloadsTheLevelAndExitGoesToLevelSelection()
    {
        LoadLevel();
        int loads = 0;
        // Counts only loads of W0L1, so the restart is expected to pass through 3LoadingScene and
        // load the level exactly once, with time scale back at 1.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "W0L1") loads++; };
        Program.Press(KeyCode.Escape);
        Menu().RestartLevelButtonAction();
        Assert.True(Program.RunUntilScene("3LoadingScene", 2f));
        Program.RunUntilScene("W0L1", 1f);
        Assert.Equal(1, loads);
        Assert.Equal(1f, Time.timeScale);

        // Lets the reloaded level run for 0.6 seconds before the menu is opened again for the
        // exit.
        EngineLoop.Run(0.6f);
        Program.Press(KeyCode.Escape);
        Menu().ExitGameButtonAction();
        Assert.True(Program.RunUntilScene("1LevelsSelection", 2f));
    }

    [Fact]
    public void MenuCannotOpenInTheExitZone()
    {
        LoadLevel();
        Collider2D exit = GameObject.FindGameObjectWithTag("Exit").GetComponent<Collider2D>();
        // Every ExitTrigger is told that the exit collider entered it, placing the level in its
        // exit state; the pause press afterwards must leave time running and the menu closed.
        foreach (GameObject trigger in GameObject.FindGameObjectsWithTag("ExitTrigger")) trigger.SendMessage("OnTriggerEnter2D", exit);
        EngineLoop.Run(0.1f);

        Program.Press(KeyCode.Joystick1Button7);
        EngineLoop.Step();

        Assert.Equal(1f, Time.timeScale);
        Assert.False(Menu().paused);
    }

    [Fact]
    public void BlockedPauseInAMinigameDoesNotToggleTheMenu()
    {
        // A GameModeTypePicker set to Minigame is made with the controller tag before the level
        // starts, so the level runs in minigame mode.
        LoadLevel(() => Scenes.Make("Mode", Tags.GAME_MODE_TYPE_CONTROLLER).AddComponent<GameModeTypePicker>().gameMode = GameModeType.Minigame);
        // Opening is blocked before the press; the test expects the pause input to change nothing.
        Menu().preventFromOpen();

        Program.Press(KeyCode.Joystick1Button7);
        EngineLoop.Step();

        Assert.Equal(1f, Time.timeScale);
        Assert.False(Menu().paused);
    }

    [Fact]
    public void OnePauseInTheSoundSubmenuOfAMinigameOnlyLeavesTheSubmenu()
    {
        LoadLevel(() => Scenes.Make("Mode", Tags.GAME_MODE_TYPE_CONTROLLER).AddComponent<GameModeTypePicker>().gameMode = GameModeType.Minigame);
        Program.Press(KeyCode.Joystick1Button7);
        // Opens the sound submenu while paused; the second pause press must return to the main
        // panel and keep the game paused at time scale 0 instead of closing the menu.
        Menu().enterSoundSettingsButtonAction();

        Program.Press(KeyCode.Joystick1Button7);
        EngineLoop.Step();

        Assert.True(Menu().mainPanel.activeSelf);
        Assert.True(Menu().paused);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void VolumeSliderSetsTheMixerInDecibels()
    {
        LoadLevel();
        // Before any change the saved music volume is 1 and the master group sits at 0 dB,
        // compared to three decimals.
        Assert.Equal(1f, PlayerPrefs.GetFloat("MusicVol"));
        float db;
        Scenes.SoundGroup.audioMixer.GetFloat("MasterVol", out db);
        Assert.Equal(0f, db, 3);

        Program.Press(KeyCode.Escape);
        Menu().enterSoundSettingsButtonAction();
        // Two frames pass before the MusicVolume slider is looked up by name and read.
        EngineLoop.Step();
        EngineLoop.Step();
        Slider music = GameObject.Find("MusicVolume").GetComponent<Slider>();
        Assert.Equal(1f, music.value);
        // Setting the slider value alone, with no frame step, is expected to store 0.1 in
        // PlayerPrefs and put the mixer's MusicVol at -50 dB; a value of 0 then gives -80 dB,
        // compared exactly.
        music.value = 0.1f;

        Assert.Equal(0.1f, PlayerPrefs.GetFloat("MusicVol"));
        Scenes.SoundGroup.audioMixer.GetFloat("MusicVol", out db);
        Assert.Equal(-50f, db, 3);
        music.value = 0f;
        Scenes.SoundGroup.audioMixer.GetFloat("MusicVol", out db);
        Assert.Equal(-80f, db);
    }

    [Fact]
    public void TwoDifferentMaterialsCollidingPlayTheirPairsClip()
    {
        LoadLevel(() =>
        {
            GameObject.Find("Chair").AddComponent<ObjectsSoundTrigger>().soundType = SoundType.Metal;
            GameObject.Find("Table").AddComponent<ObjectsSoundTrigger>().soundType = SoundType.Wood;
        });
        EngineLoop.Run(0.5f);

        // Sends a chair–table collision with relative velocity (0, 5); the pair's clip
        // wood-on-metal must play at volume 5 / 9.81, about 0.510.
        GameObject.Find("Chair").SendMessage("OnCollisionEnter2D", new Collision2D { collider = GameObject.Find("Table").GetComponent<Collider2D>(), relativeVelocity = new Vector2(0f, 5f) });

        // Single throws unless exactly one pooled source is playing, so this also checks that the
        // pair plays one clip rather than one per material.
        AudioSource played = GameObject.FindGameObjectWithTag("SoundPoolManager").GetComponents<AudioSource>().Single(s => s.isPlaying);
        Assert.Equal("wood-on-metal", played.clip.name);
        Assert.Equal(5f / 9.81f, played.volume, 3);
    }

    [Fact]
    public void PoolGrowsWhenEverySourceIsBusy()
    {
        LoadLevel();
        SoundPoolController pool = SoundPoolController.instance;
        // The pool starts with two sources; three 5-second clips started at once must make it add
        // a third, with all three playing.
        Assert.Equal(2, pool.GetComponents<AudioSource>().Length);
        for (int i = 0; i < 3; i++) pool.playSound(new AudioClip("long" + i, 5f));

        Assert.Equal(3, pool.GetComponents<AudioSource>().Length);
        Assert.All(pool.GetComponents<AudioSource>(), s => Assert.True(s.isPlaying));
    }

    [Fact]
    public void AStoppedLoopsSourcePlaysTheNextSoundsOnce()
    {
        LoadLevel();
        SoundPoolController pool = SoundPoolController.instance;
        AudioClip hum = new AudioClip("hum", 0.5f);
        // A looping clip is started and stopped so its source is free again; the next 0.5-second
        // clip must not inherit the loop, so after one second no source is playing. The same is
        // then checked for a bank sound.
        pool.playSound(hum, true);
        pool.stopClip(hum);
        pool.playSound(new AudioClip("ding", 0.5f), 1f);
        EngineLoop.Run(1f);
        Assert.All(pool.GetComponents<AudioSource>(), s => Assert.False(s.isPlaying));

        pool.playSound(hum, true);
        pool.stopClip(hum);
        pool.playSoundFromBank(SoundType.Wood, SoundType.Metal, 1f);
        EngineLoop.Run(1f);
        Assert.All(pool.GetComponents<AudioSource>(), s => Assert.False(s.isPlaying));
    }

    [Fact]
    public void MusicBitsDoNotRepeatAndFadeOverTheExitTransition()
    {
        BackgroundVinylSound vinyl = null;
        LoadLevel(() =>
        {
            GameObject player = Scenes.Make("Vinyl");
            vinyl = player.AddComponent<BackgroundVinylSound>();
            vinyl.vinylsContainer = ScriptableObject.CreateInstance<VinylEffectGlobalSettingsContainer>();
            vinyl.vinylsContainer.vinylClips = new List<AudioClip> { new AudioClip("crackle", 60f) };
            vinyl.musicBits = new List<AudioClip> { new AudioClip("bit0", 0.5f), new AudioClip("bit1", 0.5f) };
            vinyl.vinylSource = player.AddComponent<AudioSource>();
            vinyl.musicBitsSource = player.AddComponent<AudioSource>();
            // Setting the minimum and maximum music time to the same value takes the randomness
            // out of the timing between bits.
            vinyl.minMusicTime = vinyl.maxMusicTime = 0.2f;
        });
        EngineLoop.Run(6f);

        List<AudioClip> bits = vinyl.musicBitsSource.played;
        Assert.True(bits.Count >= 5);
        // With two bits in the list, no two in a row being equal means they strictly alternate.
        for (int i = 1; i < bits.Count; i++) Assert.NotEqual(bits[i - 1], bits[i]);

        // After the exit transition starts, the crackle source is expected partly faded, between
        // 0.4 and 0.6, at 0.25 seconds and stopped by 0.55 seconds.
        Com.LuisPedroFonseca.ProCamera2D.ProCamera2DTransitionsFX.Instance.TransitionExit();
        EngineLoop.Run(0.25f);
        Assert.InRange(vinyl.vinylSource.volume, 0.4f, 0.6f);
        Assert.True(vinyl.vinylSource.isPlaying);
        EngineLoop.Run(0.3f);
        Assert.False(vinyl.vinylSource.isPlaying);
    }

    [Fact]
    public void TextsResolveFromTheLanguageFile()
    {
        LoadLevel(() =>
        {
            GameObject canvas = new GameObject("MenuTexts", typeof(RectTransform));
            canvas.AddComponent<CanvasLanguageController>().engText = Scenes.English;
            GameObject label = new GameObject("StoryLabel", typeof(RectTransform));
            label.transform.SetParent(canvas.transform, false);
            label.AddComponent<Text>().fontSize = 20;
            label.AddComponent<IngameTextLocalisationSelector>().textId = 1;
            label.AddComponent<CharacterSpacing>().finalAlignmentOffset = 4f;
            GameObject icon = new GameObject("StoryIcon", typeof(RectTransform));
            icon.transform.SetParent(label.transform, false);
            ((RectTransform)icon.transform).sizeDelta = new Vector2(30f, 30f);
            icon.AddComponent<Image>();
            icon.AddComponent<ImgToText>();
            GameObject notes = new GameObject("Notes", typeof(RectTransform));
            // The note's text file holds a literal backslash followed by n; the resolved text must
            // contain a real line break instead.
            notes.AddComponent<CanvasLanguageController>().engText = new TextAsset("1;First line\\nsecond line\n");
            GameObject note = new GameObject("Note", typeof(RectTransform));
            note.transform.SetParent(notes.transform, false);
            note.AddComponent<Text>();
            note.AddComponent<IngameTextLocalisationSelector>().textId = 1;
            // The tips file is rewritten with CRLF line ends and a blank line between entries, and
            // id 2 must still resolve.
            Scenes.Make("WindowsTips").AddComponent<CanvasLanguageController>().engText = new TextAsset(Scenes.Data("tips.txt").text.Replace("\n", "\r\n\r\n"));
        });
        Assert.Equal("Story", GameObject.Find("StoryLabel").GetComponent<Text>().text);
        // Expected x is -(5 characters of Story × size 20 × 0.5 + 30 icon width) / 2 + 4 offset =
        // -(50 + 30) / 2 + 4 = -36.
        Assert.Equal(-(5 * 20 * 0.5f + 30f) / 2f + 4f, GameObject.Find("StoryIcon").transform.localPosition.x, 3);
        Assert.Equal("First steps", GameObject.Find("LevelName").GetComponent<Text>().text);
        // Id 3 holds a placeholder that 42 replaces; an unknown id such as 99 returns the given
        // fallback string.
        Assert.Equal("Room integrity: 42%", TextLanguageSelector.getTextFromLanguageFileWithReplacedString(3, "42"));
        Assert.Equal("fallback", TextLanguageSelector.getTextFromLanguageFile(99, "fallback"));
        Assert.Equal("First line\nsecond line", GameObject.Find("Note").GetComponent<Text>().text);
        Assert.StartsWith("Wait for your friend", GameObject.Find("WindowsTips").GetComponent<CanvasLanguageController>().getText(2));
    }

    [Fact]
    public void ChoosingALanguageReloadsTheMainMenu()
    {
        Scenes.RegisterAll();
        LanguageController languages = null;
        GetLanguageEnum english = null;
        EngineLoop.Build(() =>
        {
            languages = Scenes.Make("Languages").AddComponent<LanguageController>();
            languages.mainMenuSceneName = "0Main_menu";
            english = Scenes.Make("English").AddComponent<GetLanguageEnum>();
        });

        // Choosing English must set the static active language at once and then load the main menu
        // within one second.
        languages.setLanguage(english);

        Assert.Equal(Language.English, LanguageController.activeLanguage);
        Assert.True(Program.RunUntilScene("0Main_menu", 1f));
    }
}
