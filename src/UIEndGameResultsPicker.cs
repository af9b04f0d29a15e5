/*
 * Switches on the results panel that matches the level's objective type once the player reaches
 * the exit zone, and answers laboratory-progress questions for the result panels below it. Start
 * caches the ObjectivePicker and the active objective, hides all three panels and finds an
 * optional UITopPanelFadeout. Update then shows the classic, collect (only when completed) or
 * time-trial panel and asks the top panel to fade out. Each point query adds one to the saved
 * progress points to count the point this level is about to award.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEndGameResultsPicker : MonoBehaviour
{
    public GameObject walkthroughResults, collectResults, timeTrialResults;

    public LaboratoryUnlockPointsContainer laboratoryPointsData;


    private ObjectivePicker objectivePicker;
    private ObjectiveBase objective;

    private UITopPanelFadeout uiTopPanelFade;
    private bool panelActive;

    // Use this for initialization
    void Start()
    {
        objectivePicker = GameObject.FindGameObjectWithTag(Tags.GAME_CONTROLLER_TAG).GetComponent<ObjectivePicker>();
        disableAll();
        objective = MechanicsHelper.getObjectiveScript();

        // panelActive records whether a top panel exists, so Update can skip the fade request when
        // there is none.
        if (FindObjectOfType<UITopPanelFadeout>() == null)
        {
            panelActive = false;
        }
        else
        {
            uiTopPanelFade = FindObjectOfType<UITopPanelFadeout>();
            panelActive = true;
        }
    }

    public void disableAll()
    {
        walkthroughResults.SetActive(false);
        collectResults.SetActive(false);
        timeTrialResults.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame while in the exit zone, so the panel is re-activated and the fade
        // re-requested each frame.
        if (objective.IsInExitZone)
        {
            switch (objectivePicker.levelObjective)
            {
                case LevelObjectiveType.Classic:
                    walkthroughResults.SetActive(true);
                    // Returning here skips only the fade; the panel has already been activated.
                    if (!panelActive) return;
                    uiTopPanelFade.forceFadeOut = true;
                    break;
                case LevelObjectiveType.Collect:
                    // The collect panel stays hidden until the collect objective is completed.
                    if (!objective.ObjectiveCompleted)
                    {
                        collectResults.SetActive(false);
                    }
                    else
                    {
                        collectResults.SetActive(true);
                        if (!panelActive) return;
                        uiTopPanelFade.forceFadeOut = true;
                    }
                    break;
                case LevelObjectiveType.TimeTrial:
                    timeTrialResults.SetActive(true);
                    if (!panelActive) return;
                    uiTopPanelFade.forceFadeOut = true;
                    break;
                default:
                    break;
            }
        }
    }

    public bool isLaboratoryLevelUnlocked()
    {
        // True only on an exact match; e.g. 4 saved points become 5, which unlocks a level whose
        // pointsRequied is 5.
        var pointsAchieved = SaveControllerSingleton.Instance.getProgressPoints() + 1;
        foreach (var labPoint in laboratoryPointsData.laboratoryPoints)
        {
            if (labPoint.pointsRequied == pointsAchieved)
            {
                return true;
            }
        }
        return false;
    }

    public bool areLabPointsOverReached()
    {
        var pointsAchieved = SaveControllerSingleton.Instance.getProgressPoints() + 1; // +1 = current points that will be achieved
        if (pointsAchieved > laboratoryPointsData.getMaximumPoints())
        {
            return true;
        }
        return false;
    }

    public bool areLabPointsReached()
    {
        var pointsAchieved = SaveControllerSingleton.Instance.getProgressPoints() + 1; // +1 = current points that will be achieved
        // Equal to the maximum means this point is the last one; e.g. a maximum of 10 with 9 saved
        // gives true.
        return pointsAchieved == laboratoryPointsData.getMaximumPoints();
    }

    public int pointsToNextUnlock()
    {
        var pointsAchieved = SaveControllerSingleton.Instance.getProgressPoints() + 1;
        return laboratoryPointsData.pointsRemaining(pointsAchieved);
    }
}
