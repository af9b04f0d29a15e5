/*
 * Runs a deathmatch round in which a destroyed TV ends the round. preResetBoard, called when a TV
 * goes down, scores a frag for the other side after restartDelay or shows a draw board, freezes
 * the players' bodies and moves to a waiting state. Update then reads Confirm and Back to reload
 * the scene for the next round, restart the match or open the minigame selection screen, each
 * after the camera exit transition. Frag limit, scores and fragsSelected are static, so they
 * survive the scene reloads between rounds; restarting, leaving to the menu and
 * resetFraGselectionBoard clear them.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathmatchController : GameModBase
{
    /// <summary>
    /// setFragLimit clamps the static limit into this range.
    /// </summary>
    public int minimumNumberOfFrags = 2;
    public int maximumNumberOfFrags = 8;
    public EPlayerButtons nextRoundButton = EPlayerButtons.Confirm;
    public EPlayerButtons backToMenu = EPlayerButtons.Back;

    public string resetBoardObjectName = "ResetBoardPanel";
    public string restartBoardObjectName = "RestartBoardPanel";
    public string drawBoardObjectName = "DrawBoardPanel";

    public float restartDelay = 1.5f;

    GameState gameState;

    public AudioClip backToMenuSound;

    [Header("Sounds")]
    public AudioClip looseRoundClip;
    public AudioClip winGameClip;
    [Range (0,1)]
    public float endClipVolume = 1;

    DeathmatchUIstatePanel resetBoard;
    DeathmatchUIstatePanel restartBoard;
    GameObject drawBoard;


    /// <summary>
    /// False during the frag-selection phase at the start of a match; startMatch or a reported TV
    /// sets it, and restarting or leaving to the menu clears it.
    /// </summary>
    public static bool fragsSelected { get; private set;}

    /// <summary>
    /// Static, so a new controller created by a scene reload sees the same limit and scores.
    /// </summary>
    private static int fragLimit =2;
    private static int redScore = 0;
    private static int blueScore = 0;
    private bool endSoundPlayed = false;

    public static int BlueScore
    {
        get
        {
            return blueScore;
        }
    }

    public static int RedScore
    {
        get
        {
            return redScore;
        }
    }

    public static int FragLimit
    {
        get
        {
            return fragLimit;
        }
    }

    public bool IsAnyTvDown
    {
        get
        {
            return isAnyTvDown;
        }
    }

    /// <summary>
    /// True in both waiting states, including after a draw.
    /// </summary>
    public bool isGameScored
    {
        get
        {
            if(gameState==GameState.running)
                return false;
            
          return true;
        }
    }

    public PlayerColorEnum playerColorTvDestroyed { get; private set;}

    List <Rigidbody2D> playersRigids;
    IngameMenuController ingameMenu;
    InputController inputController;
    bool isAnyTvDown;
    float cameraTransitionExitDuration;
    /// <summary>
    /// Set on the first accepted press so only one transition coroutine starts; the reloaded scene
    /// brings a new instance with it false.
    /// </summary>
    bool nextStateTriggered = false;

    void OnEnable()
    {
        // The boards are looked up here so that Start and later frags can toggle them.
        resetBoard = GameObjectHelper.findAllObjects(resetBoardObjectName).GetComponent<DeathmatchUIstatePanel>();
        restartBoard = GameObjectHelper.findAllObjects(restartBoardObjectName).GetComponent<DeathmatchUIstatePanel>();
        drawBoard = GameObjectHelper.findAllObjects(drawBoardObjectName);
    }

    void Start ()
    {
        ProCamera2DTransitionsFX.Instance.TransitionEnter();
        // Cached as the wait every transition coroutine makes before loading a scene.
        cameraTransitionExitDuration = ProCamera2DTransitionsFX.Instance.DurationExit;

        ingameMenu = GameObject.FindGameObjectWithTag("IngameMenu").GetComponent<IngameMenuController>();
        if (!fragsSelected)
        {
            TimeHelper.stopTime();
        }
        gameState = GameState.running;
        resetBoard.gameObject.SetActive(false);

        playersRigids = new List<Rigidbody2D>();
        // Gathered once; exitScenarioPrepare and invokeDrawBoard later make each of these bodies
        // Static.
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("Player"))
        {
            playersRigids.Add(g.GetComponent<Rigidbody2D>());
        }
        if (!fragsSelected)
        {
            TimeHelper.stopTime();
        }
        inputController = GetComponent<InputController>();
    }

    void Update()
    {
        // In the selection phase the in-game menu is blocked and Back leaves for the selection
        // screen.
        if (!fragsSelected)
        {
            ingameMenu.preventFromOpen();
            if (inputController.inputScheme.GetButtonDown(backToMenu, false) && !nextStateTriggered)
            {
                nextStateTriggered = true;
                ProCamera2DTransitionsFX.Instance.TransitionExit();
                StartCoroutine(returnToMainMenuWithTransition());
                if(backToMenuSound!=null && SoundPoolController.instance != null)
                    SoundPoolController.instance.playSound(backToMenuSound, false);
            }
                
        }
        else
        {
            ingameMenu.allowOpen();
        }
        
        if (gameState == GameState.readyForNextRound)
        {

            // endSoundPlayed keeps the clip from replaying on the frames that follow.
            if (looseRoundClip != null && !endSoundPlayed)
            {
                endSoundPlayed = true;
                SoundPoolController.instance.playSound(looseRoundClip, false);
            }

            ingameMenu.preventFromOpen();
            if (inputController.inputScheme.GetButtonDown(nextRoundButton, false) && !nextStateTriggered)
            {
                nextStateTriggered = true;
                ProCamera2DTransitionsFX.Instance.TransitionExit();
                ingameMenu.allowOpen();
                StartCoroutine(loadNextRoundWithTransition());

            }
        }

        // With the limit reached, Confirm restarts with cleared scores and Back returns to the
        // menu.
        if (gameState == GameState.readyForRestartMatch)
        {
            if (winGameClip != null && !endSoundPlayed)
            {
                endSoundPlayed = true;
                SoundPoolController.instance.playSound(winGameClip, false);
            }

            ingameMenu.preventFromOpen();
            if (inputController.inputScheme.GetButtonDown(nextRoundButton, false) && !nextStateTriggered)
            {
                nextStateTriggered = true;
                ProCamera2DTransitionsFX.Instance.TransitionExit();
                ingameMenu.allowOpen();
                StartCoroutine(restartMatchWithTransition());

            }
            if (inputController.inputScheme.GetButtonDown(backToMenu, false) && !nextStateTriggered)
            {
                nextStateTriggered = true;

                ProCamera2DTransitionsFX.Instance.TransitionExit();
                StartCoroutine(returnToMainMenuWithTransition());

            }
        }

        // When the scheme reports fewer inputs than NumberOfPlayers and the menu may open: if
        // getAppletShowed returns 0 the scheme is set to NumberOfPlayers, otherwise it is set to
        // one player, time scale is set to 0 and the menu is paused.
        if (!ingameMenu.paused && ingameMenu.CanBeOpened() && inputController.inputScheme.getNumberOfInput() < NumberOfPlayers)
        {
            if (inputController.inputScheme.getAppletShowed() == 0)
            {
                inputController.inputScheme.setNumberOfPlayers(NumberOfPlayers);
            }
            else
            {
                inputController.inputScheme.setNumberOfPlayers(1);
                Time.timeScale = 0;
                ingameMenu.Pause();
            }
        }

    }
    private IEnumerator addFrag(PlayerColorEnum fraggedColor)
    {
        // The delay lets the destruction play out before the board appears.
        yield return new WaitForSeconds(restartDelay);

        // The fragged color is the loser, so the other side scores: a JIM frag adds to blue.
        if (fraggedColor == PlayerColorEnum.JIM) { blueScore++; }
        else if (fraggedColor == PlayerColorEnum.JOE) { redScore++; }
        // Exact match on the limit: with fragLimit 3 and blue at 2, a JIM frag makes blue 3 and
        // shows the restart board; otherwise the reset board.
        if (redScore == fragLimit || blueScore == fragLimit)
        {
            exitScenarioPrepare("restart", fraggedColor);
        }
        else
        {
            exitScenarioPrepare("reset", fraggedColor);

        }
        yield break;

    }

    internal void startMatch()
    {
        fragsSelected = true;
        TimeHelper.startTime();
    }

    /// <summary>
    /// PlayerColorEnum.NONE is a draw; any other color is the side whose TV went down.
    /// </summary>
    public void preResetBoard(PlayerColorEnum fraggedColor)
    {
        fragsSelected = true;
        isAnyTvDown = true;
        if (fraggedColor != PlayerColorEnum.NONE)
        {
            playerColorTvDestroyed = fraggedColor;
            StartCoroutine(addFrag(fraggedColor));
        }
        else
        {
            playerColorTvDestroyed = fraggedColor;
            // Cancels a frag still waiting in addFrag, so a draw reported within restartDelay of a
            // frag scores nothing.
            StopAllCoroutines();
            StartCoroutine(invokeDrawBoard());
        }
    }

    /// <summary>
    /// amount is a delta, and the return is true only when the result was clamped: limit 8 plus 1
    /// gives 9, is set back to the maximum 8 and returns true.
    /// </summary>
    public bool setFragLimit(int amount)
    {
        fragLimit += amount;

        if (fragLimit < minimumNumberOfFrags)
        {
            fragLimit = minimumNumberOfFrags;
            return true;
        }
        else if (fragLimit > maximumNumberOfFrags)
        {
            fragLimit = maximumNumberOfFrags;
            return true;
        }
        return false;
    }

    /// <summary>
    /// A type other than "reset" or "restart" shows no board and only freezes the players.
    /// </summary>
    void exitScenarioPrepare(string type, PlayerColorEnum fraggedColor)
    {
        if(type=="reset")
        {
            gameState = GameState.readyForNextRound;
            resetBoard.gameObject.SetActive(true);
            resetBoard.setText(type, fraggedColor);
        }
        else if(type=="restart")
        {
            gameState = GameState.readyForRestartMatch;
            restartBoard.gameObject.SetActive(true);
            restartBoard.setText(type, fraggedColor);
        }
        foreach (Rigidbody2D r in playersRigids)
        {
            r.bodyType = RigidbodyType2D.Static;
        }
    }

    /// <summary>
    /// A draw shows its own board but enters readyForNextRound, so Confirm reloads the scene
    /// without any score change.
    /// </summary>
    IEnumerator invokeDrawBoard()
    {
        yield return new WaitForSeconds(restartDelay);

        resetBoard.gameObject.SetActive(false);
        restartBoard.gameObject.SetActive(false);
        drawBoard.SetActive(true);

        gameState = GameState.readyForNextRound;

        foreach (Rigidbody2D r in playersRigids)
        {
            r.bodyType = RigidbodyType2D.Static;
        }
    }
    /// <summary>
    /// Restores the static state to its defaults for a new frag selection.
    /// </summary>
    public static void resetFraGselectionBoard()
    {
        fragsSelected = false;
        fragLimit = 2;
        redScore = blueScore = 0;
    }
    IEnumerator returnToMainMenuWithTransition()
    {
        // Waits on real time rather than WaitForSeconds, so it finishes even if time scale is 0 in
        // the selection phase.
        var start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + cameraTransitionExitDuration)
        {
            yield return null;
        }
        fragsSelected = false;
        redScore=blueScore=0; //reset
        LoadingSceneController.LoadScene(LoadingType.MinigamesSelectionScreen);

    }
    IEnumerator restartMatchWithTransition()
    {
        yield return new WaitForSeconds(cameraTransitionExitDuration);
        fragsSelected = false;
        redScore = blueScore = 0; //reset
        LoadingSceneController.LoadScene(SceneManager.GetActiveScene().name);
        TimeHelper.startTime();

    }
    /// <summary>
    /// Leaves scores and fragsSelected as they are, so the reloaded round skips selection and keeps
    /// counting toward the limit.
    /// </summary>
    IEnumerator loadNextRoundWithTransition()
    {
        yield return new WaitForSeconds(cameraTransitionExitDuration);
        LoadingSceneController.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// running lasts until a TV goes down; the other two states wait for input.
    /// </summary>
    enum GameState
    {
        running,
        readyForNextRound,
        readyForRestartMatch
    }



    }
