/*
 * Shows a localized warning with the number of items still to collect while the player stands in
 * the exit zone of a collect level. The warning is the first child's Text, hidden while the
 * in-game menu is paused. The whole object disables itself once the collect objective is not
 * enabled or all items are collected.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICollectItemsWarning : MonoBehaviour
{
    public int collectItemWarningId;

    private Text endZoneTextWarning;
    private CollectObjectsObjectiveController objective;
    private IngameMenuController ingameMenu;
    // Use this for initialization
    void Start()
    {
        ingameMenu = GameObject.FindGameObjectWithTag(Tags.INGAME_MENU_TAG).GetComponent<IngameMenuController>();
        endZoneTextWarning = transform.GetChild(0).GetComponent<Text>();
        endZoneTextWarning.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {

        if (ingameMenu.paused)
        {
            endZoneTextWarning.enabled = false;
            return;
        }

        // Checked every frame before the objective is cached, so a level whose collect objective
        // is disabled turns this warning off on its first update.
        if (!GameObject.FindGameObjectWithTag(Tags.GAME_CONTROLLER_TAG).GetComponent<CollectObjectsObjectiveController>().enabled)
        {
            gameObject.SetActive(false);
            return;
        }
        if (objective == null)
        {
            objective = GameObject.FindGameObjectWithTag(Tags.GAME_CONTROLLER_TAG).GetComponent<CollectObjectsObjectiveController>();
        }
        // There is no return after SetActive(false), so the rest of this frame still runs.
        if (objective.areAllObjectsCollected())
        {
            gameObject.SetActive(false);
        }
        if (objective.isInExitZoneManualCheck())
        {
            // E.g. 5 total and 3 collected gives 2, inserted into the text for
            // collectItemWarningId.
            var numberOfObjectsToCollect = objective.totalNumberOfItems - objective.numberOfCollectedItems;
            endZoneTextWarning.enabled = true;
            endZoneTextWarning.text = TextLanguageSelector.getTextFromLanguageFileWithReplacedString(collectItemWarningId, numberOfObjectsToCollect.ToString());
        }
        else
        {
            endZoneTextWarning.enabled = false;
        }
    }
}
