/*
 * Shows or hides a tutorial image and its first child each frame, starting hidden. In single
 * player it appears once the overall damage percentage falls below damageVisualisationTrigger. In
 * multiplayer it shows while furniture is outside the room. Being in the exit zone is checked last
 * and hides it, overriding both.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialUIHandler : MonoBehaviour
{
    public enum Mode
    {
        SP,
        MP
    }

    public int damageVisualisationTrigger = 80;
    public Mode mode;

    LevelDamageLimitController damageController;
    ObjectiveBase objective;
    RoomSpaceCheck furnitureCheck;

    Image tutorialImage;
    GameObject childText;
    float actualDmg;
    
    // Use this for initialization
    void Start()
    {
        tutorialImage = GetComponent<Image>();
        objective = GameObject.FindGameObjectWithTag("GameController").GetComponent<ObjectiveBase>();
        damageController = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelDamageLimitController>();
        childText = transform.GetChild(0).gameObject;
        furnitureCheck = GameObject.FindGameObjectWithTag("Room").GetComponentInChildren<RoomSpaceCheck>();
        manageObjectsVisibility(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (mode == Mode.SP)
        {
            actualDmg = damageController.getOverallPercentageDamage();
            // Example: with the trigger at 80, a reading of 75 shows the hint; nothing in this
            // branch hides it again.
            if (damageVisualisationTrigger > actualDmg)
            {
                manageObjectsVisibility(true);
            }
        }
        else if (mode == Mode.MP)
        {
            if (furnitureCheck.FurnitureInsideRoom)
            {
                manageObjectsVisibility(false);
            }
            else
            {
                manageObjectsVisibility(true);
            }
           
        }

        // Checked after the mode branches so it wins in the same frame.
        if (objective.IsInExitZone)
        {
            manageObjectsVisibility(false);
        }
    }

    void manageObjectsVisibility(bool active)
    {
        tutorialImage.enabled = active;
        childText.SetActive(active);
    }
}
