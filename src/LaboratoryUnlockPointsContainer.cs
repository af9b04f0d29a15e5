/*
 * Asset listing the lab points each level requires, with helpers for the highest requirement and
 * the points still missing.
 */
using UnityEngine;
using System.Collections.Generic; 

[CreateAssetMenu]
public class LaboratoryUnlockPointsContainer : ScriptableObject  {

	[System.Serializable]
	public class LaboratoryPointsData
	{
		public string levelName;
		public int pointsRequied;
	}

	public List<LaboratoryPointsData> laboratoryPoints;
	

	public int getMaximumPoints()
	{
		int maximumPoints = 0;

		foreach (LaboratoryPointsData data in laboratoryPoints) 
			if (maximumPoints < data.pointsRequied) 
				maximumPoints = data.pointsRequied;


		return maximumPoints;
	}

	public int pointsRemaining(int actualPoints)
	{
		int returnRemaining = actualPoints;
		
		// Takes the first entry, in list order, above actualPoints: with 10, 25, 40 and 12 points
		// it returns 13, and 0 when none is above.
		foreach (LaboratoryPointsData data in laboratoryPoints) {
			if(returnRemaining < data.pointsRequied){
				returnRemaining = data.pointsRequied;
				break;
			}
		}

		return returnRemaining - actualPoints;

	}


}
