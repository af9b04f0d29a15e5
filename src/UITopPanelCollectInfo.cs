/*
 * Shows a collected/total counter in the top panel during collect levels. Update disables the
 * object under any other objective type and once the player enters the exit zone. objectivePicker
 * and textToDisplay come from UITopTextChallengesBase, whose Start runs before the collect
 * objective is cached here.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITopPanelCollectInfo : UITopTextChallengesBase
{
    private CollectObjectsObjectiveController collectObjective;

    protected override void Start()
    {
        base.Start();
        collectObjective = GameObject.FindGameObjectWithTag(Tags.GAME_CONTROLLER_TAG).GetComponent<CollectObjectsObjectiveController>();
    }

    void Update()
    {
        

        if (objectivePicker.levelObjective != LevelObjectiveType.Collect)
        {
            gameObject.SetActive(false);
            return;
        }
        textToDisplay.text = getCollectionText();

        if (collectObjective.IsInExitZone)
        {
            gameObject.SetActive(false);
        }
    }

    private string getCollectionText()
    {
        // E.g. 3 collected of 7 gives "3/7".
        return collectObjective.numberOfCollectedItems + "/" + collectObjective.totalNumberOfItems;
    }
}
