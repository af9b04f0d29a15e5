/*
 * Runs a hockey match up to a selectable goal limit. The scores, the limit and fragsSelected are
 * static, so they survive each scene reload between rounds. Until a limit is chosen, Start stops
 * time through TimeHelper and Update blocks the in-game menu; startMatch then sets the flag and
 * restarts time. A goal counts once per round and freezes player movement. It then shows either
 * the score panel, after which the restart key reloads the scene, or the restart panel when a
 * score reaches the limit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class HockeyController : GameModBase {
    public static bool fragsSelected {
        get;
        private set;
    }
    public static int goalsLimit {
        get;
        private set;
    }

    public int actualRedScore {
        get {
            return redScore;
        }
    }

    public int actualBlueScore {
        get {
            return blueScore;
        }
    }
    public int maxGoalsToSelect = 8;
    public int minGoalsToSelect = 2;
    public EPlayerButtons restartKey = EPlayerButtons.Confirm;
    public HockeyUiStatePanel scoreBoardPanel;
    public HockeyUiStatePanel restartBoardPanel;
    public string gameOverPostProcessName;
    public AudioClip scoreSound;
    InputController input;
    IngameMenuController ingameMenu;
    bool readyToNextRound = false;
    /// <summary>
    /// This guard is cleared in Start after each reload, so only the first goal of a round counts.
    /// </summary>
    bool scored = false;
    List<PlayerMovement> playerMovements;
    static int redScore;
    static int blueScore;

    // Use this for initialization
    void Start() {
        input = GetComponent<InputController>();
        input.inputScheme.setNumberOfPlayers(NumberOfPlayers);
        ingameMenu = GameObject.FindGameObjectWithTag("IngameMenu").GetComponent<IngameMenuController>();
        playerMovements = new List<PlayerMovement>();
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (var player in players) {
            playerMovements.Add(player.GetComponent<PlayerMovement>());
        }
        // The limit keeps its value across reloads and is raised only when it is below the
        // minimum, as it is on first load at 0.
        if (goalsLimit < minGoalsToSelect) {
            goalsLimit = minGoalsToSelect;
        }
        readyToNextRound = false;
        scored = false;

        if (!fragsSelected) {
            TimeHelper.stopTime();
        }

    }

    // Update is called once per frame
    void Update() {
        if (!fragsSelected) {
            ingameMenu.preventFromOpen();
        } else {
            ingameMenu.allowOpen();
        }

        // fragsSelected stays true for the reloaded scene, so its Start does not stop time.
        if (readyToNextRound && input.inputScheme.GetButtonDown(restartKey)) {
            restartScene();
            readyToNextRound = false;
            fragsSelected = true;
        }
    }

    public void playerScored(PlayerColorEnum playerSide) {
        if (!scored) {
            if (playerSide == PlayerColorEnum.JIM) {
                redScore++;
            } else if (playerSide == PlayerColorEnum.JOE) {
                blueScore++;
            }
            if (scoreSound != null) {
                SoundPoolController.instance.playSound(scoreSound);
            }

            prepareToRestart(playerSide);
            scored = true;
        }

    }

    public void addGoalsLimit(int pointsToAdd) {
        // Example with limits 2 to 8: 8 plus 1 clamps to 8, and 2 minus 1 clamps to 2.
        goalsLimit += pointsToAdd;
        if (goalsLimit > maxGoalsToSelect) {
            goalsLimit = maxGoalsToSelect;
        }
        if (goalsLimit < minGoalsToSelect) {
            goalsLimit = minGoalsToSelect;
        }
    }

    public void playMatchAgain() {
        TimeHelper.startTime();
        fragsSelected = false;
        // The scores and the flag are both cleared, so the reloaded scene opens at goal selection
        // with time stopped again.
        redScore = blueScore = 0;
        restartScene();
    }

    public void restartMatch() {
        TimeHelper.startTime();
        fragsSelected = false;
        redScore = blueScore = 0;
        restartScene();
    }

    public static void resetGoalsSelectionBoard() {
        fragsSelected = false;
        redScore = blueScore = 0;
    }

    public void returnToMainMenu() {
        resetGoalsSelectionBoard();
        LoadingSceneController.LoadScene(LoadingType.MinigamesSelectionScreen);
    }

    public void startMatch() {
        fragsSelected = true;
        TimeHelper.startTime();
    }

    void prepareToRestart(PlayerColorEnum playerColor) {
        foreach (var movement in playerMovements) {
            movement.enabled = false;
        }

        // The test is equality with the limit. Example with a limit of 3: a score going from 2 to
        // 3 shows the restart panel and leaves readyToNextRound false, so the restart key does not
        // reload.
        if (redScore == goalsLimit || blueScore == goalsLimit) {
            restartBoardPanel.gameObject.SetActive(true);
            restartBoardPanel.setText("restart", playerColor);
        } else {
            scoreBoardPanel.gameObject.SetActive(true);
            scoreBoardPanel.setText("reset", playerColor);
            readyToNextRound = true;
        }
    }

    void restartScene() {
        StartCoroutine(restartSceneWithCoroutine());
    }

    IEnumerator restartSceneWithCoroutine() {
        // The reload runs in a coroutine after a zero-second wait instead of directly inside the
        // caller.
        yield return new WaitForSeconds(0f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

}
