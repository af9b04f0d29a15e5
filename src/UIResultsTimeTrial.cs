/*
 * Fills the time-trial results panel on enable: a beaten or not-beaten header, the integrity and
 * laboratory texts, the reward indicator, and the goal and current times formatted by
 * ConversionHelper.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIResultsTimeTrial : UIResultsBase
{
    [Header("Time trial specific")]
    public Text timeTrialHeaderText;
    public Text goalTimeText;
    public Text currentTimeText;
    [Header("Time trial text id")]
    public int beatenTimeTextId;
    public int notBeatenTimeTextId;
    public int goalTimeTextId;
    public int currentTimeTextId;

    protected override void OnEnable()
    {
        base.OnEnable();
        var objective = GameObject.FindGameObjectWithTag(Tags.GAME_CONTROLLER_TAG).GetComponent<TimeTrialObjectiveController>();
        var completionTime = objective.ActualTime;
        // A LevelBestTime of 0 is treated as no saved best, so the level's timeObjective becomes
        // the goal; e.g. best 0 and objective 90 gives 90.
        var goalTime = objective.LevelBestTime == 0 ? objective.timeObjective : objective.LevelBestTime;

        // Equal times count as beaten; e.g. goal 60 and completion 60 show beatenTimeTextId.
        if (goalTime < completionTime)
        {
            timeTrialHeaderText.text = TextLanguageSelector.getTextFromLanguageFile(notBeatenTimeTextId);
        }
        else
        {
            timeTrialHeaderText.text = TextLanguageSelector.getTextFromLanguageFile(beatenTimeTextId);
        }

        setIntegrityText();
        handleLabUnlockText();

        // The reward indicator and points text appear only when the objective is completed and the
        // time-trial objective is not yet saved as completed.
        if (objective.ObjectiveCompleted && !SaveControllerSingleton.Instance.isObjectiveCompleted((int)ObjectivesCount.TIME_TRIAL))
        {
            pointsIndicator.SetActive(true);
            pointsObtainText.enabled = true;
        }
        else
        {
            pointsIndicator.SetActive(false);
            pointsObtainText.enabled = false;
        }

        TextLanguageSelector.getTextFromLanguageFile(ref goalTimeText, goalTimeTextId, ConversionHelper.floatToTimeString(goalTime));
        TextLanguageSelector.getTextFromLanguageFile(ref currentTimeText, currentTimeTextId, ConversionHelper.floatToTimeString(completionTime));
    }
}
