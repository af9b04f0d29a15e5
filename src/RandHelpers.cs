/*
 * Returns a random int from 0 to maxNum - 1 other than excluded, redrawing until it differs.
 */
using UnityEngine;

public class RandHelpers : MonoBehaviour {

    public static int getRandomNumberExcluded (int maxNum, int excluded) {
	    int randomNum = Random.Range(0, maxNum);
	    while (randomNum == excluded)
          randomNum = Random.Range(0,maxNum);
      return randomNum;
    }
}
