/*
 * Shows a per-furniture integrity list while the player is in the exit zone and hides it
 * otherwise. Start picks the first enabled ObjectiveBase on the game controller, takes the room's
 * furniture list once and hides the result objects. Update then toggles objectsToShow from the
 * objective's IsInExitZone each frame and rebuilds resultText only while inside. If no enabled
 * objective was found, the results stay hidden.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultsInfoHandler : MonoBehaviour
{
    #region Public Variables
    public Text resultText;
    public List<GameObject> objectsToShow;
    #endregion
    #region Private Variables
    private ObjectiveBase automaticLevelChanger;
    private FurnitureProperties[] furniture;
    #endregion

    // Use this for initialization
    void Start()
    {
        loadObjectiveScript();
        furniture = GameObject.FindGameObjectWithTag(Tags.ROOM_OBJECT_TAG).GetComponent<RoomDamageHandler>().FindFurnitureOnScene();
        toggleResults();
    }


    private void toggleResults(bool show = false)
    {
        foreach (var obj in objectsToShow)
        {
            obj.SetActive(show);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // With no enabled objective nothing reports the exit zone, so the results are kept hidden
        // every frame.
        if (automaticLevelChanger == null)
        {
            toggleResults();
            return;
        }
        if (automaticLevelChanger.IsInExitZone)
        {
            toggleResults(true);
        }
        else
        {
            toggleResults();
            return;
        }
        generateFurnitureInfo();

    }

   
    private void generateFurnitureInfo()
    {
        string resultString = "\n";
        foreach (var item in furniture)
        {
            float integrity = item.GetActualFurnitureIntegrity();
            // Integrity of 0 or below counts as destroyed; e.g. 75 gives "type: 75% " and 0 gives
            // "type: destroyed ".
            if (integrity > 0)
            {
                resultString += item.furnitureType + ": " + item.GetActualFurnitureIntegrity() + "% \n";
            } else
            {
                resultString += item.furnitureType + ": destroyed \n";
            }
        }
        resultText.text = resultString;
    }


    #region Private Methods
    private void loadObjectiveScript()
    {
        // load levelchanger with objective script
        var scripts = GameObject.FindGameObjectWithTag(Tags.GAME_CONTROLLER_TAG).GetComponents<ObjectiveBase>().ToList();
        foreach (var s in scripts)
        {
            // Only the first enabled objective is used; if none is enabled the field stays null.
            if (s.enabled)
            {
                automaticLevelChanger = s;
                return;
            }
        }
    }
    #endregion
}
