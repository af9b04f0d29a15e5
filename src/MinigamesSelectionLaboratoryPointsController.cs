/*
 * Looks up the progress points a laboratory minigame needs. It returns pointsRequied of the first
 * entry whose levelName occurs inside the given scene name, or 0 when none matches.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinigamesSelectionLaboratoryPointsController : MonoBehaviour {

    public LaboratoryUnlockPointsContainer laboratoryPointsContainer;

    public int getPoints(string levelName)
    {
        foreach (LaboratoryUnlockPointsContainer.LaboratoryPointsData data in laboratoryPointsContainer.laboratoryPoints)
        {
            if (levelName.Contains(data.levelName))
            {
                return data.pointsRequied;
            }
        }

        return 0;
    }
}
