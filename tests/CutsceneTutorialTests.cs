/*
 * Drives cutscenes, end credits, tutorial pages, in-level tips and the damage hint through the
 * test engine, then asserts on shown text, visibility, positions, played clips and which scene
 * loads next. Each test registers the scenes, builds its objects inside an EngineLoop.Build
 * callback, and advances time with EngineLoop.Step or Run while feeding keys through Program.Press
 * or Input. The two cutscene builders share CutsceneObject and set the world and level on the
 * shared Scenes.Progression before building, so the controllers see that level when they start.
 */
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Cutscenes and end credits (J16), tutorial screens and hints (J17).</summary>
public class CutsceneTutorialTests : EngineTest
{
    /// <summary>
    /// Both cutscene builders call this inside their build callback; the loading controller it adds
    /// reads the same Scenes.Progression whose world and level the builder has just set.
    /// </summary>
    static GameObject CutsceneObject()
    {
        GameObject cutscene = Scenes.GameController("Cutscene");
        cutscene.AddComponent<LoadingSceneController>().levelProgression = Scenes.Progression;
        return cutscene;
    }

    /// <summary>
    /// The controller is only assigned inside the build callback, so it is returned after Build and
    /// after one Step. Every actor gets a bubble object with a child Text, which is where the tests
    /// read the shown line.
    /// </summary>
    static CutsceneController BuildCutscene(int world, int level)
    {
        Scenes.RegisterAll();
        Scenes.Progression.setWorldAndLevelId(world, level);
        CutsceneController controller = null;
        EngineLoop.Build(() =>
        {
            controller = CutsceneObject().AddComponent<CutsceneController>();
            controller.engText = Scenes.Data("cutscenes.txt");
            foreach (string actor in new[] { "Jim", "Joe", "God", "JimNo", "JoeNo", "GodNo" })
            {
                GameObject bubble = Scenes.Make(actor + "Bubble");
                Scenes.Make("Text", null, bubble.transform).AddComponent<Text>();
                // The field name comes from the actor: "JimNo" lowers to "jimno", Replace gives
                // "jimNo", and the result is "jimNoBubble"; "Jim" gives "jimBubble". GetField
                // returns null for a name that matches no public field, and SetValue would then
                // throw.
                typeof(CutsceneController).GetField(actor.ToLower().Replace("no", "No") + "Bubble").SetValue(controller, bubble);
            }
        });
        // One step lets the controller show its first line, since callers read the bubble text
        // right after this returns.
        EngineLoop.Step();
        return controller;
    }

    [Fact]
    public void CutsceneShowsALineAConfirmThenLoadsTheNextLevel()
    {
        // World 0, level 1 is expected to hold two lines: one from Jim, then one from God. After
        // the last confirm the game passes through 3LoadingScene to W0L2, the next level.
        CutsceneController controller = BuildCutscene(0, 1);
        Assert.Equal("Push it!", controller.jimBubble.GetComponentInChildren<Text>().text);
        Assert.False(controller.godBubble.activeSelf);

        Program.Press(KeyCode.Return);
        Assert.True(controller.godBubble.activeSelf);
        Assert.False(controller.jimBubble.activeSelf);
        Assert.Equal("Careful\nnow.", controller.godBubble.GetComponentInChildren<Text>().text);

        Program.Press(KeyCode.Return);
        Assert.True(Program.RunUntilScene("3LoadingScene", 2f));
        Assert.True(Program.RunUntilScene("W0L2", 1f));
    }

    [Fact]
    public void OneLineCutsceneLoadsTheNextLevelOnConfirm()
    {
        // World 1, level 1 has a single line from Joe, so the first confirm already ends the
        // cutscene.
        CutsceneController controller = BuildCutscene(1, 1);
        Assert.Equal("Here we go", controller.joeBubble.GetComponentInChildren<Text>().text);

        Program.Press(KeyCode.Return);
        Assert.True(Program.RunUntilScene("3LoadingScene", 2f));
    }

    /// <summary>
    /// The voiced setup uses world 0, level 2. It has two screens, a voice-over manager for level 2
    /// with a 30-second tune and a 2-second voice line, and an animated portrait on screen 1. The
    /// voice source is created inside the callback, so it is handed back through the out parameter.
    /// The optional setup runs last, after all fields are set.
    /// </summary>
    static CutsceneControllerUniversal BuildVoicedCutscene(out AudioSource voice, System.Action<CutsceneControllerUniversal> setup = null)
    {
        Scenes.RegisterAll();
        Scenes.Progression.setWorldAndLevelId(0, 2);
        CutsceneControllerUniversal controller = null;
        AudioSource source = null;
        EngineLoop.Build(() =>
        {
            GameObject cutscene = CutsceneObject();
            controller = cutscene.AddComponent<CutsceneControllerUniversal>();
            controller.engText = Scenes.Data("cutscenes.txt");
            controller.root = UI("CutsceneCanvas", null);
            controller.cutsceneScreens = new List<CutsceneScreen>();
            for (int i = 0; i < 2; i++)
            {
                CutsceneScreen screen = UI("Screen" + i, controller.root.transform).AddComponent<CutsceneScreen>();
                screen.uiText = UI("Text", screen.transform).AddComponent<Text>();
                screen.bubles = new Image[0];
                controller.cutsceneScreens.Add(screen);
            }
            VoiceOverManager manager = Scenes.Make("VoiceOver01", null, cutscene.transform).AddComponent<VoiceOverManager>();
            manager.levelId = 2;
            GameObject tune = Scenes.Make("Tune", null, manager.transform);
            AudioSource music = tune.AddComponent<AudioSource>();
            music.clip = new AudioClip("tune", 30f);
            music.playOnAwake = false;
            // The test expects the tune to stay silent at first and to be playing after 0.5
            // seconds.
            tune.AddComponent<CutceneMusic>().time = 0.5f;
            GameObject jim = UI("JimPortrait", controller.root.transform);
            UI("Body", jim.transform).AddComponent<Image>();
            CutceneFaceAnimation face = jim.AddComponent<CutceneFaceAnimation>();
            face.root = (RectTransform)jim.transform;
            face.face = UI("Face", jim.transform).AddComponent<Image>();
            face.faces = new[] { new Sprite { name = "smile" }, new Sprite { name = "frown" } };
            // The portrait starts 500 units left at half scale. At speed 4 the test expects it at
            // the origin and at scale 1 after 0.5 seconds.
            face.startPostion = new Vector3(-500f, 0f, 0f);
            face.startScale = 0.5f;
            face.scale = 1f;
            face.speed = 4f;
            face.state = 1;
            controller.cutsceneScreens[1].character = face;
            controller.cutsceneScreens[1].characterIn = true;
            GameObject line = Scenes.Make("Line0", null, manager.transform);
            source = line.AddComponent<AudioSource>();
            source.clip = new AudioClip("hello-voice", 2f);
            line.AddComponent<VoiceOver>();
            if (setup != null) setup(controller);
        });
        voice = source;
        EngineLoop.Step();
        return controller;
    }

    [Fact]
    public void VoicedCutsceneShowsEachLineForItsVoiceAndConfirmShortensIt()
    {
        AudioSource voice;
        CutsceneControllerUniversal controller = BuildVoicedCutscene(out voice);
        Text text = controller.cutsceneScreens[1].uiText;
        Assert.Equal("Hello", text.text);
        Assert.True(voice.isPlaying);
        AudioSource tune = GameObject.Find("Tune").GetComponent<AudioSource>();
        Assert.False(tune.isPlaying);
        // Timeline: at 0 s "Hello" shows and its 2-second voice plays. By 0.5 s the tune and
        // portrait have started, and the face has a sprite.
        EngineLoop.Run(0.5f);
        Assert.True(tune.isPlaying);
        Transform portrait = GameObject.Find("JimPortrait").transform;
        Assert.Equal(Vector3.zero, portrait.localPosition);
        Assert.Equal(1f, portrait.localScale.x);
        Assert.NotNull(GameObject.Find("Face").GetComponent<Image>().overrideSprite);

        EngineLoop.Run(0.5f);
        // Confirming at 1.0 s stops the voice, and "Bye" shows by 2.0 s instead of after the full
        // 2-second clip.
        Program.Press(KeyCode.Return);
        Assert.False(voice.isPlaying);
        EngineLoop.Run(1f);
        Assert.Equal("Bye", text.text);

        // "Bye" stays up at 3.5 s, and the next level W1L1 loads within 4 more seconds.
        EngineLoop.Run(1.5f);
        Assert.Equal("Bye", text.text);
        Assert.True(Program.RunUntilScene("W1L1", 4f));
    }

    [Fact]
    public void CutsceneWithNoLinesOrEveryLineEndingOffScreenLoadsTheNextLevel()
    {
        AudioSource voice;
        // With debug world 5 the cutscene is expected to have no lines and go straight to W1L1.
        // With -1 the first line matches the world 0, level 1 text, and the run ends in
        // 3LoadingScene within 12 seconds.
        BuildVoicedCutscene(out voice, c => { c.debugMode = true; c.debugWorldId = 5; });
        Assert.True(Program.RunUntilScene("W1L1", 2f));

        CutsceneControllerUniversal controller = BuildVoicedCutscene(out voice, c => { c.debugMode = true; c.debugWorldId = -1; });
        Assert.Equal("Push it!", controller.cutsceneScreens[1].uiText.text);
        Assert.True(Program.RunUntilScene("3LoadingScene", 12f));
    }

    [Fact]
    public void PauseSkipsTheVoicedCutscene()
    {
        AudioSource voice;
        BuildVoicedCutscene(out voice);

        // Escape ends the voiced cutscene and loads W1L1 within one second.
        Program.Press(KeyCode.Escape);

        Assert.True(Program.RunUntilScene("W1L1", 1f));
    }

    [Fact]
    public void CreditsLeaveForTheMainMenuOnlyAfterTheyFinish()
    {
        Scenes.RegisterAll();
        Credits credits = null;
        EngineLoop.Build(() =>
        {
            GameObject controller = Scenes.GameController("Credits");
            credits = UI("Rows", null).AddComponent<Credits>();
            credits.engText = Scenes.Data("credits.txt");
            GameObject row = UI("Row", null);
            row.AddComponent<Text>();
            EngineLoop.Prefab(row);
            // All three entries point at the same prefab Text. After the first step Rows is
            // expected to have three child rows, the third reading "THANKS FOR PLAYING" at y -180.
            credits.texts = new[] { row.GetComponent<Text>(), row.GetComponent<Text>(), row.GetComponent<Text>() };
            controller.AddComponent<EndGameCreditsController>().credits = credits;
        });
        EngineLoop.Step();
        Assert.Equal(3, credits.transform.childCount);
        Assert.Equal("THANKS FOR PLAYING", credits.transform.GetChild(2).GetComponent<Text>().text);
        Assert.Equal(-180f, credits.transform.GetChild(2).localPosition.y);

        int exits = 0;
        // Counting transition exits checks that leaving the credits starts exactly one transition.
        ProCamera2DTransitionsFX.Instance.OnTransitionExitStarted += () => exits++;
        // Pressing X early must not cut the credits short. After 3 seconds they are unfinished and
        // no scene has loaded, so the active scene name is empty.
        Input.Press(KeyCode.X);
        EngineLoop.Run(3f);
        Assert.False(credits.IsFinished());
        Assert.Equal("", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        // By 7.3 seconds in total the credits have finished, and only then does the main menu
        // load.
        EngineLoop.Run(4.3f);
        Assert.True(credits.IsFinished());
        Assert.Equal(1, exits);
        Assert.True(Program.RunUntilScene("0Main_menu", 2f));
    }

    [Fact]
    public void TutorialPagesMoveWithTheirCounterAndSounds()
    {
        Scenes.RegisterAll();
        AudioClip next = new AudioClip("next", 0.2f), previous = new AudioClip("previous", 0.2f);
        TutorialScreenChanger changer = null;
        EngineLoop.Build(() =>
        {
            GameObject game = Scenes.GameController();
            GameObject pool = Scenes.Make("SoundPool", "SoundPoolManager");
            pool.AddComponent<SoundPoolController>();
            pool.AddComponent<AudioSource>();
            GlobalSoundGameController sound = game.AddComponent<GlobalSoundGameController>();
            sound.soundGroup = Scenes.SoundGroup;
            GameObject canvas = UI("TutorialCanvas", null);
            canvas.AddComponent<CanvasScaler>();
            UISoundsContainer sounds = canvas.AddComponent<UISoundsContainer>();
            sounds.nextScreenSound = next;
            sounds.prevScreenSound = previous;
            GameObject pages = UI("Pages", canvas.transform);
            changer = pages.AddComponent<TutorialScreenChanger>();
            // Pages sit 1920 units apart. At 3840 units per second a page change takes half a
            // second, so the 1-second runs leave room for it to end.
            changer.changingSpeed = 3840f;
            for (int i = 0; i < 3; i++)
            {
                GameObject page = UI("Page" + i, pages.transform);
                page.transform.localPosition = new Vector3(1920f * i, 0f, 0f);
                UI("Counter", UI("Footer", page.transform).transform).AddComponent<Text>();
            }
            pages.AddComponent<TutorialScreenPagesCounter>().counterGameobjectName = "Counter";
        });
        EngineLoop.Step();
        // Page1 is the second of three, so its counter reads "2/3".
        Assert.Equal("2/3", GameObject.Find("Page1").GetComponentInChildren<Text>().text);

        Program.Press(KeyCode.PageDown);
        EngineLoop.Run(1f);
        Assert.Equal(-1920f, changer.transform.localPosition.x, 3);
        Program.Press(KeyCode.PageUp);
        EngineLoop.Run(1f);
        Assert.Equal(0f, changer.transform.localPosition.x, 3);
        // GameObject.Find only returns active objects, so after paging back to page 0, Page1 is
        // expected to be inactive.
        Assert.False(GameObject.Find("Page1") != null);

        // The pool's AudioSource records every clip it plays: one "next" for PageDown, then one
        // "previous" for PageUp.
        List<AudioClip> played = SoundPoolController.instance.GetComponent<AudioSource>().played;
        Assert.Equal(new List<AudioClip> { next, previous }, played);
    }

    [Fact]
    public void TipFadesInWhilePlayersStandStillAndOutWhenTheyMove()
    {
        // The level runs 0.5 seconds, so at first the tip is invisible. With a 1-second start
        // timer and a 0.2-second fade it is fully shown by 1.3 seconds.
        LoadLevel(() =>
        {
            GameObject tips = Scenes.Make("Tips");
            tips.AddComponent<CanvasLanguageController>().engText = Scenes.Data("tips.txt");
            UIIngameTipsHandler handler = tips.AddComponent<UIIngameTipsHandler>();
            handler.tipsSelector = new List<UIIngameTipsHandler.TipsSelector> { new UIIngameTipsHandler.TipsSelector { tipId = 2, coop = true } };
            handler.onStartTipsTimer = 1f;
            handler.showTipsTimer = 2f;
            handler.fadeDuration = 0.2f;
            handler.fadeOutDelay = 0.1f;
            handler.tipText = Scenes.Make("TipText").AddComponent<Text>();
        }, 0.5f);
        Text tip = GameObject.Find("TipText").GetComponent<Text>();
        Assert.Equal(0f, tip.color.a);
        EngineLoop.Run(0.8f);
        Assert.Equal("Push from below", tip.text);
        Assert.Equal(1f, tip.color.a);

        // Half a second of movement covers the 0.1-second delay plus the 0.2-second fade out.
        // After 7 idle seconds the tip is back at full alpha.
        Input.SetAxis("Horizontal", 1f);
        EngineLoop.Run(0.5f);
        Input.SetAxis("Horizontal", 0f);
        Assert.Equal(0f, tip.color.a);
        EngineLoop.Run(7f);
        Assert.Equal(1f, tip.color.a);
    }

    [Fact]
    public void HintShowsOnceTheRoomIsDamagedAndHidesInTheExit()
    {
        LoadLevel(() =>
        {
            GameObject hint = UI("Hint", null);
            hint.AddComponent<Image>();
            UI("HintText", hint.transform);
            hint.AddComponent<TutorialUIHandler>();
        });
        Image hint = GameObject.Find("Hint").GetComponent<Image>();
        Assert.False(hint.enabled);

        // Two hard hits of the chair on the room damage it enough that the hint shows after one
        // step.
        for (int i = 0; i < 2; i++)
            GameObject.Find("Chair").SendMessage("OnCollisionEnter2D", new Collision2D { collider = RoomCollider(), relativeVelocity = new Vector2(90f, 0f) });
        EngineLoop.Step();
        Assert.True(hint.enabled);

        Collider2D exit = GameObject.FindGameObjectWithTag("Exit").GetComponent<Collider2D>();
        // Sending the exit to every exit trigger counts as reaching the exit, which hides the hint
        // within 0.1 seconds.
        foreach (GameObject trigger in GameObject.FindGameObjectsWithTag("ExitTrigger")) trigger.SendMessage("OnTriggerEnter2D", exit);
        EngineLoop.Run(0.1f);
        Assert.False(hint.enabled);
    }
}
