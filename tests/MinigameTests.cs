/*
 * Builds deathmatch and hockey scenes in code and plays them through faked input and collision
 * messages. It checks frag and goal limit selection, scoring, round and match boards, draws, the
 * HUD, player faces, camera targets and the off-screen TV arrow. It also checks that leaving a
 * minigame clears its scores. Scores and limits are read from static members of
 * DeathmatchController and HockeyController, so the loaders reset that static state before each
 * scene. Matches start paused with timeScale 0 until a limit is chosen.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Deathmatch (J19) and hockey (J20).</summary>
public class MinigameTests : EngineTest
{
    /// <summary>What both minigame scenes hold: camera, input, players, sound, the in-game menu.</summary>
    static GameObject MinigameBase()
    {
        GameObject game = Scenes.GameController();
        Scenes.Sound(game);
        game.AddComponent<CanvasLanguageController>().engText = Scenes.English;
        // The mode picker, found by tag, marks the scene as a minigame.
        Scenes.Make("Mode", Tags.GAME_MODE_TYPE_CONTROLLER).AddComponent<GameModeTypePicker>().gameMode = GameModeType.Minigame;
        foreach (string name in new[] { "Jim", "Joe" })
        {
            GameObject player = Scenes.Make(name, "Player");
            player.AddComponent<Rigidbody2D>();
            // Jim takes control set 0 and Joe takes set 1.
            player.AddComponent<PlayerMovement>().Player = Scenes.PlayerControls[name == "Jim" ? 0 : 1];
            player.AddComponent<PlayerIdentification>().playerType = name == "Jim" ? PlayerColorEnum.JIM : PlayerColorEnum.JOE;
        }
        // The in-game menu has a main panel and a sound panel; several tests exit through it.
        GameObject ingameMenu = Scenes.Make("IngameMenu", "IngameMenu");
        IngameMenuController menu = ingameMenu.AddComponent<IngameMenuController>();
        menu.MenuCanvas = Scenes.Make("MenuCanvas", null, ingameMenu.transform);
        menu.mainPanel = Scenes.Make("MainPanel", null, menu.MenuCanvas.transform);
        menu.soundPanel = Scenes.Make("SoundPanel", null, menu.MenuCanvas.transform);
        return game;
    }

    static DeathmatchUIstatePanel Board(string name, Transform canvas)
    {
        // Each board has a text child and two images, and starts inactive.
        GameObject board = UI(name, canvas);
        UI("Text", board.transform).AddComponent<Text>();
        DeathmatchUIstatePanel panel = board.AddComponent<DeathmatchUIstatePanel>();
        panel.jimFraggedImage = UI("JimImage", board.transform).AddComponent<Image>();
        panel.joeFraggedImage = UI("JoeImage", board.transform).AddComponent<Image>();
        panel.jimFraggedTextId = 26; panel.joeFraggerTextId = 27; panel.jimWonTextId = 28; panel.joeWonTextId = 29; panel.drawTextId = 30;
        board.SetActive(false);
        return panel;
    }

    static void Deathmatch()
    {
        MinigameBase().AddComponent<DeathmatchController>();
        GameObject canvas = UI("DeathmatchCanvas", null);
        canvas.AddComponent<UISoundsContainer>();
        Board("ResetBoardPanel", canvas.transform);
        Board("RestartBoardPanel", canvas.transform);
        UI("DrawBoardPanel", canvas.transform).SetActive(false);
        GameObject fragScreen = UI("FragScreen", canvas.transform);
        DeathmatchUIFragScreenHandler handler = fragScreen.AddComponent<DeathmatchUIFragScreenHandler>();
        GameObject more = UI("FragLimit", fragScreen.transform);
        // The frag button both raises the limit by 1 and, on click, starts the match through the
        // frag screen handler.
        more.AddComponent<Button>().onClick.AddListener(handler.startMatch);
        more.AddComponent<DeathmatchUISetFragButton>().fragAddAmount = 1;
        GameObject counter = UI("FragCounter", fragScreen.transform);
        counter.AddComponent<Text>();
        counter.AddComponent<DeathmatchUISetFragCounter>();
        // The limit button is selected first, so horizontal moves and Return act on it.
        EventSystem.current.firstSelectedGameObject = more;
        foreach (PlayerColorEnum side in new[] { PlayerColorEnum.JIM, PlayerColorEnum.JOE })
        {
            // Each side gets a moving TV tagged Furniture, with a Chunk child that has its own
            // body.
            GameObject tv = Scenes.Make(side + "TV", "Furniture");
            tv.AddComponent<Rigidbody2D>().velocity = new Vector2(3f, 0f);
            tv.AddComponent<PolygonCollider2D>();
            tv.AddComponent<SpriteRenderer>();
            DeathmachFurnitureController furniture = tv.AddComponent<DeathmachFurnitureController>();
            furniture.playerSide = side;
            furniture.crashSounds = new List<AudioClip> { new AudioClip("crash", 0.5f) };
            Scenes.Make("Chunk", null, tv.transform).AddComponent<Rigidbody2D>();
        }
        Scenes.Make("GoalWall").AddComponent<DeathmatchWallScoreController>();
    }

    static void LoadDeathmatch()
    {
        Scenes.RegisterAll();
        DeathmatchController.resetFraGselectionBoard();
        // Static state survives between tests, so the frag selection and the static scored
        // property are reset through reflection before each load.
        typeof(DeathmatchWallScoreController).GetProperty("scored").SetValue(null, false);
        EngineLoop.RegisterScene("DM1", Deathmatch);
        EngineLoop.Build(() => Scenes.Make("Events").AddComponent<EventSystem>());
        EngineLoop.LoadScene("DM1");
        EngineLoop.Step();
    }

    static void TvDown(PlayerColorEnum side)
    {
        // Reports the named side's TV hitting the goal wall.
        GameObject.Find("GoalWall").SendMessage("OnCollisionEnter2D", new Collision2D { collider = GameObject.Find(side + "TV").GetComponent<Collider2D>() });
    }

    /// <summary>Tilts the stick for a frame, then waits out the input module's repeat delay.</summary>
    static void Move(string axis, float value)
    {
        Input.SetAxis(axis, value);
        EngineLoop.Step();
        Input.SetAxis(axis, 0f);
        EngineLoop.Run(0.1f);
    }

    static string BoardText(string name) { return GameObject.Find(name).GetComponentInChildren<Text>().text; }

    [Fact]
    public void JimsTvDownScoresBlueAndTheLimitShowsTheRestartBoard()
    {
        LoadDeathmatch();
        // The match waits at timeScale 0 while the limit is chosen. Right raises it from 2 to 3
        // and left brings it back to 2 before Return starts play at timeScale 1.
        Assert.Equal(0f, Time.timeScale);
        Move("Horizontal", 1f);
        Assert.Equal("3", GameObject.Find("FragCounter").GetComponent<Text>().text);
        Move("Horizontal", -1f);
        Program.Press(KeyCode.Return);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(DeathmatchController.fragsSelected);

        TvDown(PlayerColorEnum.JIM);
        // The TV's chunk child is switched on as soon as the TV goes down.
        Assert.True(GameObject.Find("JIMTV").transform.GetChild(0).gameObject.activeSelf);
        // After 1.6 s, Blue has 1, the round board names Jim, and Jim's body is static.
        EngineLoop.Run(1.6f);
        Assert.Equal(1, DeathmatchController.BlueScore);
        Assert.Equal("Jim lost the round", BoardText("ResetBoardPanel"));
        Assert.Equal(RigidbodyType2D.Static, GameObject.Find("Jim").GetComponent<Rigidbody2D>().bodyType);

        // Return continues through the loading scene back to DM1 with the score and time scale
        // kept, so no new limit selection is needed.
        Program.Press(KeyCode.Return);
        Assert.True(Program.RunUntilScene("3LoadingScene", 2f));
        Assert.True(Program.RunUntilScene("DM1", 1f));
        EngineLoop.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, DeathmatchController.BlueScore);

        // A second point reaches the limit of 2, so the restart board announces Joe instead of the
        // round board.
        TvDown(PlayerColorEnum.JIM);
        EngineLoop.Run(1.6f);
        Assert.Equal(2, DeathmatchController.BlueScore);
        Assert.Equal("Joe won!", BoardText("RestartBoardPanel"));

        // Return from the restart board must clear the score and the frag selection.
        Program.Press(KeyCode.Return);
        Assert.True(Program.RunUntilScene("3LoadingScene", 2f));
        Assert.Equal(0, DeathmatchController.BlueScore);
        Assert.False(DeathmatchController.fragsSelected);
    }

    [Fact]
    public void DeathmatchHudPlayersAndTvArrowFollowTheMatch()
    {
        Scenes.RegisterAll();
        DeathmatchController.resetFraGselectionBoard();
        typeof(DeathmatchWallScoreController).GetProperty("scored").SetValue(null, false);
        EngineLoop.RegisterScene("DM1", () =>
        {
            Deathmatch();
            GameObject hud = UI("Hud", null);
            // NONE is the side used for the line that shows the frag limit.
            foreach (PlayerColorEnum side in new[] { PlayerColorEnum.JIM, PlayerColorEnum.JOE, PlayerColorEnum.NONE })
            {
                GameObject text = UI(side + "Score", hud.transform);
                text.AddComponent<Text>();
                DeathmatchUItext score = text.AddComponent<DeathmatchUItext>();
                score.playerColor = side;
            }
            GameObject onFrag = UI("Scores", hud.transform);
            hud.AddComponent<DeatmatchOnFragHandler>().onFragElement = new List<GameObject> { onFrag };
            GameObject table = Scenes.Make("Table");
            DeathmMatchTableCollisionHandler tableHandler = table.AddComponent<DeathmMatchTableCollisionHandler>();
            // Test mode lets the table handler change camera targets, with the TV removed after
            // 0.5 s off the table.
            tableHandler.dynamicCameraTestMode = true;
            tableHandler.tvTransform = GameObject.Find("JOETV").transform;
            tableHandler.cameraOffTvRemoveTime = 0.5f;
            GameObject.Find("Main Camera").AddComponent<ProCamera2D>().AddCameraTarget(tableHandler.tvTransform);
            GameObject jim = GameObject.Find("Jim");
            DeathMatchPlayerAnimation faces = jim.AddComponent<DeathMatchPlayerAnimation>();
            faces.tableCollider = tableHandler;
            faces.playerColor = PlayerColorEnum.JIM;
            faces.animationWarTimeDelay = 0.2f;
            foreach (string state in new[] { "Idle", "War", "Won", "Lost" })
                typeof(DeathMatchPlayerAnimation).GetField(state.ToLower() + "State").SetValue(faces, Scenes.Make("Jim" + state, null, jim.transform));
            jim.AddComponent<DeathMatchDisableScriptOnFrag>().scriptToDisable = jim.GetComponent<PlayerMovement>();
            GameObject marker = Scenes.Make("TvArrow");
            marker.AddComponent<SpriteRenderer>();
            marker.AddComponent<MarkerContainer>();
            EngineLoop.Prefab(marker);
            GameObject tv = GameObject.Find("JOETV");
            tv.AddComponent<DeathmatchTrackTvOutsideOfCamera>().markerPrefab = marker;
            GameObject start = UI("StartButton", GameObject.Find("DeathmatchCanvas").transform);
            start.AddComponent<Button>().onClick.AddListener(start.AddComponent<DeatmatchUIStartMatchButton>().startMatchAction);
        });
        EngineLoop.LoadScene("DM1");
        EngineLoop.Step();
        // Before the start button is pressed, the in-game menu and the scores element are absent;
        // pressing it brings both in.
        Assert.False(GameObject.Find("IngameMenu") != null);
        Assert.False(GameObject.Find("Scores") != null);
        Assert.Equal("Frag limit: 2", GameObject.Find("NONEScore").GetComponent<Text>().text);
        GameObject.Find("StartButton").GetComponent<Button>().onClick.Invoke();
        EngineLoop.Step();
        Assert.True(GameObject.Find("IngameMenu") != null);
        Assert.True(GameObject.Find("Scores") != null);

        // A table collision with the goal wall shows the war face. After the exit and 0.3 s, past
        // the 0.2 s delay, the face returns to idle.
        GameObject.Find("Table").SendMessage("OnCollisionEnter2D", new Collision2D { collider = GameObject.Find("GoalWall").AddComponent<BoxCollider2D>() });
        Assert.True(GameObject.Find("JimWar") != null);
        GameObject.Find("Table").SendMessage("OnCollisionExit2D", new Collision2D { collider = GameObject.Find("GoalWall").GetComponent<Collider2D>() });
        EngineLoop.Run(0.3f);
        Assert.True(GameObject.Find("JimIdle") != null);
        // The TV leaves the table and returns, with 1 s after each; the camera is then expected to
        // hold exactly one target.
        Collision2D tvOnTable = new Collision2D { collider = GameObject.Find("JOETV").GetComponent<Collider2D>() };
        GameObject.Find("Table").SendMessage("OnCollisionExit2D", tvOnTable);
        EngineLoop.Run(1f);
        GameObject.Find("Table").SendMessage("OnCollisionEnter2D", tvOnTable);
        EngineLoop.Run(1f);
        Assert.Single(ProCamera2D.Instance.CameraTargets);

        GameObject tvObject = GameObject.Find("JOETV");
        // Moving the TV far left of the view must spawn an arrow clone and report the LEFT edge.
        tvObject.transform.position = new Vector3(-40f, 0f, 0f);
        EngineLoop.Step();
        Assert.True(GameObject.Find("TvArrow(Clone)") != null);
        Assert.Equal(SCREENEDGE.LEFT, tvObject.GetComponent<DeathmatchTrackTvOutsideOfCamera>().edge);

        // Joe's TV going down gives Jim 1 of 2. Jim shows the won face and loses movement, and the
        // arrow clone is removed.
        TvDown(PlayerColorEnum.JOE);
        EngineLoop.Run(1.6f);
        Assert.Equal("JIM: 1/2", GameObject.Find("JIMScore").GetComponent<Text>().text);
        Assert.Equal("JOE: 0/2", GameObject.Find("JOEScore").GetComponent<Text>().text);
        Assert.True(GameObject.Find("JimWon") != null);
        Assert.False(GameObject.Find("Jim").GetComponent<PlayerMovement>().enabled);
        Assert.False(GameObject.Find("TvArrow(Clone)") != null);
    }

    [Fact]
    public void SecondTvWithinTheDelayIsADraw()
    {
        LoadDeathmatch();
        GameObject.Find("FragScreen").GetComponent<DeathmatchUIFragScreenHandler>().startMatch();
        // Jim's TV falls 0.5 s after Joe's, inside the delay, so the round is a draw and neither
        // score changes.
        TvDown(PlayerColorEnum.JOE);
        EngineLoop.Run(0.5f);
        TvDown(PlayerColorEnum.JIM);
        EngineLoop.Run(1.6f);

        Assert.True(GameObject.Find("DrawBoardPanel") != null);
        Assert.Equal(0, DeathmatchController.RedScore);
        Assert.Equal(0, DeathmatchController.BlueScore);
    }

    [Fact]
    public void EveryDeathmatchExitClearsTheScores()
    {
        LoadDeathmatch();
        GameObject.Find("FragScreen").GetComponent<DeathmatchUIFragScreenHandler>().startMatch();
        TvDown(PlayerColorEnum.JOE);
        EngineLoop.Run(1.6f);
        Assert.Equal(1, DeathmatchController.RedScore);

        // Leaving through the in-game menu clears Red at once, then loads the minigame selection.
        GameObject.Find("IngameMenu").GetComponent<IngameMenuController>().ExitGameButtonAction();
        Assert.Equal(0, DeathmatchController.RedScore);
        Assert.True(Program.RunUntilScene("2MinigamesLevelSelection", 2f));

        LoadDeathmatch();
        GameObject.Find("FragScreen").GetComponent<DeathmatchUIFragScreenHandler>().startMatch();
        // Return is pressed between the two rounds to continue through the loading scene; after
        // the second goal, Red holds 2.
        for (int round = 0; round < 2; round++)
        {
            TvDown(PlayerColorEnum.JOE);
            EngineLoop.Run(1.6f);
            if (round == 0) { Program.Press(KeyCode.Return); Program.RunUntilScene("3LoadingScene", 3f); Program.RunUntilScene("DM1", 1f); EngineLoop.Step(); }
        }
        Assert.Equal(2, DeathmatchController.RedScore);
        // Escape must also leave to the minigame selection and clear Red.
        Program.Press(KeyCode.Escape);
        Assert.True(Program.RunUntilScene("2MinigamesLevelSelection", 2f));
        Assert.Equal(0, DeathmatchController.RedScore);
    }

    [Fact]
    public void FragAndGoalLimitsStayWithinTheirBounds()
    {
        LoadDeathmatch();
        DeathmatchController controller = GameObject.Find("GameController").GetComponent<DeathmatchController>();
        // The assertions expect the frag limit to stay within 2 to 8. setFragLimit returns a flag
        // that is checked separately from the limit.
        Assert.True(controller.setFragLimit(-1));
        Assert.Equal(2, DeathmatchController.FragLimit);
        Assert.False(controller.setFragLimit(6));
        Assert.True(controller.setFragLimit(1));
        Assert.Equal(8, DeathmatchController.FragLimit);

        LoadHockey();
        HockeyController hockey = GameObject.Find("GameController").GetComponent<HockeyController>();
        // Steps of plus and minus 10 are expected to clamp the hockey goal limit to 8 and 2.
        hockey.addGoalsLimit(10);
        Assert.Equal(8, HockeyController.goalsLimit);
        hockey.addGoalsLimit(-10);
        Assert.Equal(2, HockeyController.goalsLimit);
    }

    static void Hockey()
    {
        GameObject game = MinigameBase();
        HockeyController controller = game.AddComponent<HockeyController>();
        GameObject canvas = UI("HockeyCanvas", null);
        foreach (string name in new[] { "ScoreBoard", "RestartBoard" })
        {
            GameObject board = UI(name, canvas.transform);
            UI("Text", board.transform).AddComponent<Text>();
            HockeyUiStatePanel panel = board.AddComponent<HockeyUiStatePanel>();
            // The two boards are wired into the controller and start inactive.
            if (name == "ScoreBoard") controller.scoreBoardPanel = panel; else controller.restartBoardPanel = panel;
            board.SetActive(false);
        }
        GameObject score = UI("JimScore", canvas.transform);
        score.AddComponent<Text>();
        score.AddComponent<HockeyGUIText>().scoreSide = PlayerColorEnum.JIM;
        GameObject limit = UI("GoalsLimit", canvas.transform);
        limit.AddComponent<Text>();
        limit.AddComponent<HockeyUIFragsScreenCounter>();
        GameObject plus = UI("Plus", canvas.transform);
        plus.AddComponent<Button>();
        plus.AddComponent<HockeyUISetFragButton>().fragAddAmount = 1;
        // The plus button is selected first, so horizontal moves change the goal limit.
        EventSystem.current.firstSelectedGameObject = plus;
        GameObject puck = Scenes.Make("Puck", "Puck");
        puck.AddComponent<CircleCollider2D>();
        foreach (PlayerColorEnum side in new[] { PlayerColorEnum.JIM, PlayerColorEnum.JOE })
        {
            GameObject gate = Scenes.Make(side + "Gate");
            // Gates are triggers, so goals arrive as OnTriggerEnter2D with the puck collider.
            gate.AddComponent<BoxCollider2D>().isTrigger = true;
            gate.AddComponent<HockeyGateController>().side = side;
        }
    }

    /// <summary>Loads the hockey scene with the goal limit at its minimum and the scores cleared.</summary>
    static void LoadHockey()
    {
        Scenes.RegisterAll();
        EngineLoop.RegisterScene("HOCKEY1", Hockey);
        EngineLoop.LoadScene("HOCKEY1");
        EngineLoop.Step();
        HockeyController controller = GameObject.Find("GameController").GetComponent<HockeyController>();
        // Minus 10 drives the limit to its minimum of 2, and restartMatch starts from cleared
        // scores.
        controller.addGoalsLimit(-10);
        controller.restartMatch();
        EngineLoop.Run(0.1f);
    }

    [Fact]
    public void PuckInJoesGateScoresForJim()
    {
        LoadHockey();
        HockeyController controller = GameObject.Find("GameController").GetComponent<HockeyController>();
        // Hockey also waits paused at timeScale 0; one move right raises the limit from 2 to 3.
        Assert.Equal(0f, Time.timeScale);
        Move("Horizontal", 1f);
        Assert.Equal("3", GameObject.Find("GoalsLimit").GetComponent<Text>().text);
        controller.startMatch();

        Collider2D puck = GameObject.Find("Puck").GetComponent<Collider2D>();
        // The puck entering Joe's gate scores for Jim: red becomes 1, the score text and board
        // update, and Jim's movement is switched off.
        GameObject.Find("JOEGate").SendMessage("OnTriggerEnter2D", puck);
        EngineLoop.Step();

        Assert.Equal(1, controller.actualRedScore);
        Assert.Equal("Jim: 1", GameObject.Find("JimScore").GetComponent<Text>().text);
        Assert.Equal("JIM scored!", GameObject.Find("ScoreBoard").GetComponentInChildren<Text>().text);
        Assert.False(GameObject.Find("Jim").GetComponent<PlayerMovement>().enabled);

        // Return continues the match. The controller is looked up again, the score stays at 1, and
        // fragsSelected stays true.
        Program.Press(KeyCode.Return);
        EngineLoop.Step();
        controller = GameObject.Find("GameController").GetComponent<HockeyController>();
        Assert.Equal(1, controller.actualRedScore);
        Assert.True(HockeyController.fragsSelected);

        // returnToMainMenu must clear the score and reach the minigame selection.
        controller.returnToMainMenu();
        Assert.Equal(0, controller.actualRedScore);
        Assert.True(Program.RunUntilScene("2MinigamesLevelSelection", 1f));
    }

    [Fact]
    public void HockeyLimitShowsWhoLost()
    {
        LoadHockey();
        HockeyController controller = null;
        // Two goals in Jim's gate, with Return between them, reach the limit of 2 set by
        // LoadHockey.
        for (int goal = 0; goal < 2; goal++)
        {
            controller = GameObject.Find("GameController").GetComponent<HockeyController>();
            controller.startMatch();
            GameObject.Find("JIMGate").SendMessage("OnTriggerEnter2D", GameObject.Find("Puck").GetComponent<Collider2D>());
            if (goal == 0) { Program.Press(KeyCode.Return); EngineLoop.Run(0.05f); }
        }

        Assert.Equal(2, controller.actualBlueScore);
        // At the limit, the restart board reads JIM LOST. and playMatchAgain clears Blue back to
        // 0.
        Assert.Equal("JIM LOST.", GameObject.Find("RestartBoard").GetComponentInChildren<Text>().text);
        controller.playMatchAgain();
        Assert.Equal(0, controller.actualBlueScore);

        EngineLoop.Run(0.1f);
        controller = GameObject.Find("GameController").GetComponent<HockeyController>();
        controller.startMatch();
        GameObject.Find("JIMGate").SendMessage("OnTriggerEnter2D", GameObject.Find("Puck").GetComponent<Collider2D>());
        Assert.Equal(1, controller.actualBlueScore);
        // Exiting through the in-game menu must clear both the frag selection and the score.
        GameObject.Find("IngameMenu").GetComponent<IngameMenuController>().ExitGameButtonAction();
        Assert.False(HockeyController.fragsSelected);
        Assert.Equal(0, controller.actualBlueScore);
    }
}
