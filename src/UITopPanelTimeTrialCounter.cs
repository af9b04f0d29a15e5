/*
 * Shows a time-trial countdown in the top panel text, or a localized out-of-time message once the
 * time reaches zero. Start picks the starting time, and Update begins counting down once the
 * player has touched the room. Update also hides the object when the level objective is not a time
 * trial or when the exit zone is reached.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Time trial counter. Logic is probably more complicated than it needs to be. dont judge
/// </summary>
public class UITopPanelTimeTrialCounter : UITopTextChallengesBase
{
    public int outOfTimeTextId;

    TimeTrialObjectiveController timeTrialController;
    float timeToUncount;
    bool uncounting;
    string outOfTimeString;

    /// <summary>
    /// Starts from the level's time objective, unless a nonzero best time is saved and the
    /// time-trial objective is completed; in that case it starts from the best time.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        outOfTimeString = TextLanguageSelector.getTextFromLanguageFile(outOfTimeTextId, string.Empty);
        timeTrialController = GameObject.FindGameObjectWithTag("GameController").GetComponent<TimeTrialObjectiveController>();
        if (timeTrialController.getBestLevelTimeFromSave() == 0f || !SaveControllerSingleton.Instance.isObjectiveCompleted((int)ObjectivesCount.TIME_TRIAL))
        {
            timeToUncount = timeTrialController.timeObjective;
        }
        else
        {
            timeToUncount = timeTrialController.getBestLevelTimeFromSave();
        }
    }

    void Update()
    {
        if(objectivePicker.levelObjective != LevelObjectiveType.TimeTrial)
        {
            // SetActive(false) does not end this call; the rest of Update still runs this frame.
            this.gameObject.SetActive(false);
        }


        //its null if we test in multiplayer level. better safe than sorry
        if (player.GetComponent<PlayerTouchRoomDetectionHandler>() != null)
        {
            if(player.GetComponent<PlayerTouchRoomDetectionHandler>().playerTouchedRoom)
            {
                // Latched: once set, it stays on even if the player stops touching the room.
                uncounting = true;
            }
        }
        
        if (uncounting)
        {
            timeToUncount -= Time.deltaTime;
        }
           
        if(timeTrialController.IsInExitZone)
        {
            this.gameObject.SetActive(false);
        }
       
        if (timeToUncount <=0)
        {
            textToDisplay.text = outOfTimeString;
        }
        else
        {
            textToDisplay.text = ConversionHelper.floatToTimeString(timeToUncount);
        }
    }
}
