/*
 * Chooses which one of the walkthrough, collect and time trial objective controllers on this
 * object runs. Awake disables all three; Unity still calls Awake on disabled components, but their
 * Start and Update wait until they are enabled. Start takes the type from the save singleton when
 * a SaveController exists and no GameModeTypeController does, otherwise it keeps the inspector
 * value, then enables the matching controller.
 */
using UnityEngine;

public class ObjectivePicker : MonoBehaviour {

    public LevelObjectiveType levelObjective;

    #region Components

    private WalkthroughObjectiveController primaryObjectiveController;
    private CollectObjectsObjectiveController collectObjective;
    private TimeTrialObjectiveController timeTrialObjective;

    #endregion

    private void Awake(){

        this.getWalktroughComponents();
      
    }

    private void Start(){

        if(GameObject.FindGameObjectWithTag("SaveController") != null && GameObject.FindGameObjectWithTag("GameModeTypeController") == null){
            this.levelObjective = SaveControllerSingleton.Instance.actualLevelObjectveType;
        }

        this.switchComponents(this.levelObjective);
        
    }

    private void Update(){
    }

    private void getWalktroughComponents(){

        this.primaryObjectiveController = this.GetComponent<WalkthroughObjectiveController>();
        this.primaryObjectiveController.enabled = false;

        this.collectObjective = this.GetComponent<CollectObjectsObjectiveController>();
        this.collectObjective.enabled = false;

        this.timeTrialObjective = this.GetComponent<TimeTrialObjectiveController>();
        this.timeTrialObjective.enabled = false;
    }

    /// <summary>
    /// A type without a case here leaves every objective controller disabled.
    /// </summary>
    private void switchComponents(LevelObjectiveType objective){

        switch (objective)
        {
            case LevelObjectiveType.Classic:
                this.primaryObjectiveController.enabled = true;
                break;

            case LevelObjectiveType.Collect:
                this.collectObjective.enabled = true;
                break;

            case LevelObjectiveType.TimeTrial:
                this.timeTrialObjective.enabled = true;
                break;
        }

    }

}
