/*
 * Hides its GameObject while the current level objective reports IsInExitZone and shows it
 * otherwise. Start finds the ObjectivePicker on the GameController-tagged object and looks up only
 * the controller matching levelObjective. Update switches on the same value to pick which
 * controller to query, so the two stay in step as long as the objective type does not change. Once
 * SetActive(false) runs, Unity stops calling Update on this object, so this script alone does not
 * show it again.
 */
using UnityEngine;

/// <summary>
/// Class for disabling Object while the level objective is in the exit zone
/// </summary>
public class ObjectDisableOnExitZone : MonoBehaviour {


    private ObjectivePicker objectivePicker;

    private WalkthroughObjectiveController primaryObjectiveController;

    private CollectObjectsObjectiveController collectObjective;

    private TimeTrialObjectiveController timeTrialObjective;
    // Use this for initialization
    void Start () {
        var controllerGameObject = GameObject.FindGameObjectWithTag("GameController");


        objectivePicker = controllerGameObject.GetComponent<ObjectivePicker>();
        // Any other objective value leaves all three controllers unset, and Update's switch then
        // does nothing for it.
        switch (objectivePicker.levelObjective)
        {
            case LevelObjectiveType.Classic:
                {
                    primaryObjectiveController = controllerGameObject
                        .GetComponent<WalkthroughObjectiveController>();

                    break;
                }
            case LevelObjectiveType.Collect:
                {

                    collectObjective = controllerGameObject
                     .GetComponent<CollectObjectsObjectiveController>();

                    break;
                }

            case LevelObjectiveType.TimeTrial:
                {
                    timeTrialObjective = controllerGameObject.GetComponent<TimeTrialObjectiveController>();
                    break;
                }
        }
    }

	// Update is called once per frame
	void Update () {

        switch (objectivePicker.levelObjective)
        {
            case LevelObjectiveType.Classic:
                {

                    this.gameObject.SetActive(!primaryObjectiveController.IsInExitZone);
                    break;
                }
            case LevelObjectiveType.Collect:
                {
                    this.gameObject.SetActive(!collectObjective.IsInExitZone);
                    break;
                }
            case LevelObjectiveType.TimeTrial:
                {
                    this.gameObject.SetActive(!timeTrialObjective.IsInExitZone);
                    break;
                }
        }
    }
}
