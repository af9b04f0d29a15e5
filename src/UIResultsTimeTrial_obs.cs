/*
 * Fills a time-trial results panel each time it is enabled, using the time-trial objective on the
 * game controller: a beaten or not-beaten header, an unlock indicator, and the goal and achieved
 * times formatted by ConversionHelper.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Obsolete]
public class UIResultsTimeTrial_obs : MonoBehaviour
{

    public Text overallResults;
    public Text goalText;
    public Text playersScoreText;
    public GameObject unlockPointIndicator;

    public int timeTrialBeatenTextId, timeTrialNotBeatenTextId, timeGoalInfoTextId, achievedTimeInfoText;

    private TimeTrialObjectiveController objective;

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        objective = GameObject.FindGameObjectWithTag(Tags.GAME_CONTROLLER_TAG).GetComponent<TimeTrialObjectiveController>();
        var completionTime = objective.ActualTime;
        // With no saved best time (0) the goal falls back to timeObjective; e.g. best 0 and
        // objective 90 gives a goal of 90.
        var goalTime = objective.LevelBestTime == 0 ? objective.timeObjective : objective.LevelBestTime;
        // Only a slower completion counts as not beaten; a tie is beaten.
        if (goalTime < completionTime)
        {
            TextLanguageSelector.getTextFromLanguageFile(ref overallResults, timeTrialNotBeatenTextId);
        }
        else
        {
            TextLanguageSelector.getTextFromLanguageFile(ref overallResults, timeTrialBeatenTextId);
        }

        // The unlock indicator shows only for a completed objective whose time-trial entry is not
        // yet saved as completed.
        if (objective.ObjectiveCompleted && !SaveControllerSingleton.Instance.isObjectiveCompleted((int)ObjectivesCount.TIME_TRIAL))
        {
            unlockPointIndicator.SetActive(true);
        }
        else
        {
            unlockPointIndicator.SetActive(false);
        }

        TextLanguageSelector.getTextFromLanguageFile(ref goalText, timeGoalInfoTextId, ConversionHelper.floatToTimeString(goalTime));
        TextLanguageSelector.getTextFromLanguageFile(ref playersScoreText, achievedTimeInfoText, ConversionHelper.floatToTimeString(completionTime));

    }
}
