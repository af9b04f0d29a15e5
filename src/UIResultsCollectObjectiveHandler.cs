/*
 * Sets up a collect results header on enable from the collect objective's state. A completed
 * objective hides the retry text, shows the collect indicator and loads the collected header.
 * Otherwise the indicator is hidden and the header gets the not-collected text with the remaining
 * count.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Obsolete]
public class UIResultsCollectObjectiveHandler : MonoBehaviour
{

    public GameObject retryText;
    public GameObject collectIndicator;
    public Text headerText;
    public int objectsNotCollectedTextId, objectsCollectedTextId;

    private CollectObjectsObjectiveController objective;


    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        objective = GameObject.FindGameObjectWithTag(Tags.GAME_CONTROLLER_TAG).GetComponent<CollectObjectsObjectiveController>();
        if (objective.ObjectiveCompleted)
        {
            retryText.SetActive(false);
            collectIndicator.SetActive(true);
            headerText.text = TextLanguageSelector.getTextFromLanguageFile(objectsCollectedTextId);
        }
        else
        {
            collectIndicator.SetActive(false);
            // E.g. 8 total and 5 collected gives 3, passed as " 3" with a leading space.
            var numberToDisplay = objective.totalNumberOfItems - objective.numberOfCollectedItems;
            TextLanguageSelector.getTextFromLanguageFile(ref headerText, objectsNotCollectedTextId, " " + numberToDisplay.ToString());
        }
    }


}
