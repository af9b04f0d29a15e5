/*
 * Each frame, shows a localized hint about the next unfinished objective of the highlighted level,
 * chosen from the current mode and the save data. Strings are fetched once at Start and then
 * cached. Updates stop once the mode handler clears its flag before a scene reload. Checks run
 * from the most advanced objective down, so the first completed one decides the message; if none
 * match, the previous text stays.
 */
using UnityEngine;

using UnityEngine.UI;

public class LevelSelectionObjectivesInfoText : MonoBehaviour {

    public bool walkthroughOnly;

    public int spLevelNotFinishedId;
    public int mpLevelNotFinishedId;

    public int itemsNotFoundId;
    public int timeTrialNotBeatenId;
    /// <summary>
    /// Used as a text id like the fields above, for the beaten time-trial message.
    /// </summary>
    public int timeTrialBeatenText;

    public int mpLevelFinishedTextId;

    private string spNotFinishedCached;
    private string mpNotFinishedCached;

    private string itemsNotFoundCached;
    private string timeTrialNotBeatenCached;
    private string timeTrialBeatenCached;

    private string mpFinishedCached;

    private Text textToDisplay;

    private int prevWorldId;

    void Start ()
    {
        prevWorldId = LevelSelectionButtonHandler.highlightedWorldId;

        textToDisplay = GetComponent<Text>();

        // Resolved only here, so the cached strings keep the language that was active when the
        // object started.
        cacheText();
        objectiveCheck();
    }

    void Update ()
    {
        objectiveCheck();
    }

    private void objectiveCheck()
    {
        // The mode handler clears this when it reloads the screen, so the text stops changing
        // during the switch.
        if (!LevelSelectionSpMpChangeHandler.updateForTextEnabled) return;

        if (LevelSelectionSpMpChangeHandler.type == GameModeType.Coop)
        {
            // In coop, a completed coop level shows the finished text; otherwise a level unlocked
            // in singleplayer shows the not-finished hint.
            if (isObjectiveCompleted((int)ObjectivesCount.LEVELS_COMPLETED_MP))
                textToDisplay.text = mpFinishedCached;
            else if (isObjectiveCompleted((int)ObjectivesCount.LEVELS_UNLOCKED_SP))
                textToDisplay.text = mpNotFinishedCached;
        }
        else if (LevelSelectionSpMpChangeHandler.type == GameModeType.Singleplayer)
        {
            if (walkthroughOnly) // walkthroughs count as one... and so here is simplified version for only one objective
            {
                // Walkthrough levels have a single objective, so completing it shows the same
                // finished text that coop uses.
                if (isObjectiveCompleted((int)ObjectivesCount.LEVELS_COMPLETED_SP))  // this first objective is walkthrough objective(when its higher than 1... but it should explain itself)
                {
                    textToDisplay.text = mpFinishedCached;
                }
                else if (isObjectiveCompleted((int)ObjectivesCount.LEVELS_UNLOCKED_SP))
                {
                    textToDisplay.text = spNotFinishedCached;
                }

                return; // to not process rest of the code
            }


            // normal text displaying... like for normal stages
            if (isObjectiveCompleted((int)ObjectivesCount.TIME_TRIAL))
            {
                textToDisplay.text = getBeatenTimeTrialText();
            }
            else if (isObjectiveCompleted((int)ObjectivesCount.COLLECT))
                textToDisplay.text = timeTrialNotBeatenCached;
            else if (isObjectiveCompleted((int)ObjectivesCount.LEVELS_COMPLETED_SP))
                textToDisplay.text = itemsNotFoundCached;
            else if (isObjectiveCompleted((int)ObjectivesCount.LEVELS_UNLOCKED_SP))
                textToDisplay.text = spNotFinishedCached;
        }
    }

    private string getBeatenTimeTrialText()
    {
        return timeTrialBeatenCached;
    }

    /// <summary>
    /// Queries the save data for the highlighted world and level, not for any particular button.
    /// </summary>
    private bool isObjectiveCompleted(int objectiveID)
    {
        if (prevWorldId != LevelSelectionButtonHandler.highlightedWorldId)
        {
            prevWorldId = LevelSelectionButtonHandler.highlightedWorldId;
        }

        return SaveControllerSingleton.Instance.isObjectiveCompleted(LevelSelectionButtonHandler.highlightedWorldId, LevelSelectionButtonHandler.highlightedLevelId, objectiveID);
    }

    void cacheText()
    {
        spNotFinishedCached = TextLanguageSelector.getTextFromLanguageFile(spLevelNotFinishedId, string.Empty);
        mpNotFinishedCached = TextLanguageSelector.getTextFromLanguageFile(mpLevelNotFinishedId, string.Empty);

        itemsNotFoundCached = TextLanguageSelector.getTextFromLanguageFile(itemsNotFoundId, string.Empty);
        timeTrialNotBeatenCached = TextLanguageSelector.getTextFromLanguageFile(timeTrialNotBeatenId, string.Empty);
        timeTrialBeatenCached = TextLanguageSelector.getTextFromLanguageFile(timeTrialBeatenText, string.Empty);

        mpFinishedCached = TextLanguageSelector.getTextFromLanguageFile(mpLevelFinishedTextId, string.Empty);
    }
}
