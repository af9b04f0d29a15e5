using UnityEngine;
using UnityEngine.UI;

public class LevelsSelectionPointsInfoText : MonoBehaviour {

    /// <summary>
    /// The end screen adds one to the shown total because the new point is saved only after this
    /// text is built.
    /// </summary>
    public bool isOnEndScreen; // because there we need to determine if player have or doesnt have new points added (because its processed after the death animation

    Text pointsText;

    void Start () 
    {
        pointsText = GetComponent<Text>();

        // Without a save controller a fixed message is shown and no points are read.
        if(SaveControllerSingleton.Instance == null)
        {
            pointsText.text = "no save controller";
            return;
        }

        

        if (isOnEndScreen)
        {
            pointsText.text = (SaveControllerSingleton.Instance.getProgressPoints() + 1).ToString() + "× ";
        }
        else
        {
            pointsText.text = (SaveControllerSingleton.Instance.getProgressPoints()).ToString() + "× ";
        }

    }
}
