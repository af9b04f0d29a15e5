/*
 * Lays out the classic results panel on enable, choosing texts and visibility by game mode, world
 * and save state. Three mutually exclusive branches run: when a game-mode controller exists only
 * its laboratory mode changes anything and hides the reward texts; multiplayer shows a reward only
 * until the multiplayer levels objective is saved and drops the collect-mode line; single player
 * uses the damage-based integrity text and shows or moves the collect-mode line by world. The
 * chosen integrity text is then written, and in a world's last level the continue control takes
 * the navigation's place.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIResultsWalkthrough : UIResultsBase
{
    [Header("Walkthrough specific")]
    public GameObject continueUIComponent;
    public GameObject backToLevelSelectionNavigation;
    public Text unlockDmText;
    public Text unlockCollectModeText;
    public int openCollectModeTextId;
    [Header("Walkthrough integrity text id")]
    public int roomIntegrityTextSpId;
    public int roomIntegrityTextMpId;

    public float reshiftMpTextOffset = 100.0f;

    private bool isStoryLevel;
    private float textOffsetDifference;

    private string integrityText = string.Empty;

    protected override void OnEnable()
    {
        base.OnEnable();
        worldId = MechanicsHelper.getWorldIdFromSceneName();

        // Vertical gap between the points text and the unlock text, later used to shift the
        // collect-mode line by one row; e.g. y values -50 and -120 give 70.
        textOffsetDifference = Mathf.Abs(pointsObtainText.GetComponent<RectTransform>().anchoredPosition.y - unlockDmText.GetComponent<RectTransform>().anchoredPosition.y);

        isStoryLevel = SaveControllerSingleton.Instance.isItStoryLevel();

        if (!isStoryLevel)
        {
            continueUIComponent.SetActive(false);
        }

        var gameModeTypeControllerCheck = GameObject.FindGameObjectWithTag(Tags.GAME_MODE_TYPE_CONTROLLER);
        // unlockDmText is shown only when no game-mode controller exists, the world is neither
        // Lockers nor Mp, and no level in this world has been completed yet.
        if (gameModeTypeControllerCheck != null)
        {
            unlockDmText.enabled = false;
        }
        else if (worldId == (int)CumulativeLevelControllerPicker.Worlds.Lockers || worldId == (int)CumulativeLevelControllerPicker.Worlds.Mp)
        {
            unlockDmText.enabled = false;
        }
        else if (!SaveControllerSingleton.Instance.isAnyLevelInWorldCompleted(MechanicsHelper.getWorldIdFromSceneName()))
        {
            unlockDmText.enabled = true;
        }
        else
        {
            unlockDmText.enabled = false;
        }

        if (GameObject.FindGameObjectWithTag(Tags.GAME_MODE_TYPE_CONTROLLER) != null)
        {
            var gameMode = GameObject.FindGameObjectWithTag(Tags.GAME_MODE_TYPE_CONTROLLER).GetComponent<GameModeTypePicker>();
            if (gameMode.gameMode == GameModeType.Laboratory)
            {
                integrityText = TextLanguageSelector.getTextFromLanguageFile(roomIntegrityTextMpId);
                pointsIndicator.SetActive(false);
                pointsObtainText.enabled = false;
                // With the reward texts hidden, the header moves to its parent's pivot.
                finishedHeader.localPosition = Vector3.zero;
                unlockCollectModeText.gameObject.SetActive(false);
            }
        }
        else if (MechanicsHelper.isMultiplayer())
        {
            integrityText = TextLanguageSelector.getTextFromLanguageFile(roomIntegrityTextMpId);
            // The reward and lab-unlock text are shown only until the multiplayer levels objective
            // is saved as completed.
            if (!SaveControllerSingleton.Instance.isObjectiveCompleted((int)ObjectivesCount.LEVELS_COMPLETED_MP))
            {
                pointsIndicator.SetActive(true);
                handleLabUnlockText();
                unlockCollectModeText.enabled = false; // collect mode not aviable in mp so turn the text off
                RectTransform unlockCollectModeTextRectTransform = unlockCollectModeText.transform.parent.GetComponent<RectTransform>();
                // Moves the collect-mode line's parent up by reshiftMpTextOffset, 100 units with
                // the default.
                unlockCollectModeTextRectTransform.anchoredPosition += new Vector2(0.0f, reshiftMpTextOffset);
            }
            else
            {
                pointsIndicator.SetActive(false);
                pointsObtainText.enabled = false;
                finishedHeader.localPosition = Vector3.zero;
                unlockCollectModeText.gameObject.SetActive(false);
            }
        }
        else
        {
            // Only single player inserts the overall damage percentage into the integrity text.
            integrityText = TextLanguageSelector.getTextFromLanguageFileWithReplacedString(roomIntegrityTextSpId,
                                                  damageController.getOverallPercentageDamage().ToString());
            if (!SaveControllerSingleton.Instance.isObjectiveCompleted((int)ObjectivesCount.LEVELS_COMPLETED_SP))
            {
                pointsIndicator.SetActive(true);
                handleLabUnlockText();
            }
            else
            {
                pointsIndicator.SetActive(false);
            }
            // In the office world the collect-mode line's parent moves up by textOffsetDifference
            // and its text is turned off; other worlds get the open-collect-mode text.
            if (worldId == (int)CumulativeLevelControllerPicker.Worlds.Office) // office mode has no collect mode
            {
                RectTransform unlockCollectModeTextRectTransform = unlockCollectModeText.transform.parent.GetComponent<RectTransform>();
                unlockCollectModeTextRectTransform.anchoredPosition = new Vector2(unlockCollectModeTextRectTransform.anchoredPosition.x, unlockCollectModeTextRectTransform.anchoredPosition.y + textOffsetDifference);
                unlockCollectModeText.enabled = false;
            }
            else
            {
                unlockCollectModeText.text = TextLanguageSelector.getTextFromLanguageFile(openCollectModeTextId);
            }
        }

        // In a game-mode branch that is not laboratory, integrityText keeps the value it already
        // held, empty at first.
        roomIntegrityText.text = integrityText;

        if (SaveControllerSingleton.Instance.isActualLevelLastInWorld())
        {
            // The continue control is moved to the navigation's position before that navigation is
            // hidden.
            continueUIComponent.transform.position = backToLevelSelectionNavigation.transform.position;
            backToLevelSelectionNavigation.SetActive(false);
        }
    }
}
