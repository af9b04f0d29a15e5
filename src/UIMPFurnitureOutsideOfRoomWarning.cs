/*
 * Shows a multiplayer warning child while the room is in the exit zone but the furniture is not
 * inside it. In single player the object disables itself in Start. Otherwise Update reads the
 * objective's room, furniture and exit-zone flags each frame, hiding the child when the room is
 * outside the exit zone or IsInExitZone is true.
 */
using UnityEngine;

public class UIMPFurnitureOutsideOfRoomWarning : MonoBehaviour
{

    private GameObject childText;
    private ObjectiveBase objective;
    private bool isSp;

    // Use this for initialization
    void Start()
    {
        isSp = !MechanicsHelper.isMultiplayer();
        if (isSp)
        {
            gameObject.SetActive(false);
            return;
        }
        childText = transform.GetChild(0).gameObject; // my child text
        objective = MechanicsHelper.getObjectiveScript();
    }

    // Update is called once per frame
    void Update()
    {
        if (isSp)
        {
            return;
        }
        // Fetched again here when Start could not obtain the objective.
        if (objective == null)
        {
            objective = MechanicsHelper.getObjectiveScript();
        }
        // Any exception thrown while reading the objective is caught and ignored, leaving the
        // child as it was.
        try
        {
            if (!objective.isRoomInExitZone)
            {
                childText.SetActive(false);
            }
            else
            {
                // both in correct position
                if (objective.IsInExitZone)
                {
                    childText.SetActive(false);
                }
                else if (objective.isRoomInExitZone && !objective.isFurnitureInRoom)
                {
                    // When the room is in the zone with its furniture but IsInExitZone is false,
                    // neither branch runs and the child keeps its last state.
                    childText.SetActive(true);
                }
            }

        }
        catch (System.Exception)
        {


        }

    }
}
