/*
 * Shows or hides an overlay marker on a level button, once at Start. It stays visible only when
 * the save data records a chosen objective as completed for the parent button's world and level.
 * In multiplayer only coop completion counts, and objectiveToDisplay is ignored.
 */
using UnityEngine;

public class LevelSelectionButtonOverlayNotification : MonoBehaviour {

    public LevelObjectiveType objectiveToDisplay;
    public bool multiplayer;

    LevelSelectionButtonHandler button;

    void Start()
    {
        // The overlay must be a direct child of a level button, because every lookup below uses
        // that button's ids.
        button = transform.parent.GetComponent<LevelSelectionButtonHandler>();
        gameObject.SetActive(isButtonEnabled(objectiveToDisplay));
    }

    void Update()
    {

    }

    private bool isButtonEnabled(LevelObjectiveType objectiveToDisplay)
    {
        // With no save controller the overlay is hidden.
        if (SaveControllerSingleton.Instance == null) return false;
        if (multiplayer)
        {
            if (SaveControllerSingleton.Instance.isObjectiveCompleted(button.WorldId, button.levelId, (int)ObjectivesCount.LEVELS_COMPLETED_MP)) return true;
        }
        else
            switch (objectiveToDisplay)
            {
                case LevelObjectiveType.Classic:
                    if (SaveControllerSingleton.Instance.isObjectiveCompleted(button.WorldId, button.levelId, (int)ObjectivesCount.LEVELS_COMPLETED_SP)) return true;
                    break;

                case LevelObjectiveType.Collect:
                    if (SaveControllerSingleton.Instance.isObjectiveCompleted(button.WorldId, button.levelId, (int)ObjectivesCount.COLLECT)) return true;
                    break;

                case LevelObjectiveType.TimeTrial:
                    if (SaveControllerSingleton.Instance.isObjectiveCompleted(button.WorldId, button.levelId, (int)ObjectivesCount.TIME_TRIAL)) return true;
                    break;
            }

        return false;
    }
}
