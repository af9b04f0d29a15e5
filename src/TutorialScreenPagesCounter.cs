/*
 * In Awake, writes a page label such as 3/5 into a Text found by name anywhere under each direct
 * child, numbering the children in order out of the total child count.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialScreenPagesCounter : MonoBehaviour {

    public string counterGameobjectName;
    int numberOfChildrens;

	// Use this for initialization
	void Awake ()
    {
        int forLoopCounter = 1;
        numberOfChildrens = transform.childCount;
        foreach (Transform child in transform)
        {
            if(GameObjectHelper.FindDeepChild(child, counterGameobjectName) != null)
            {
                GameObjectHelper.FindDeepChild(child, counterGameobjectName).GetComponent<Text>().text = formatCounter(forLoopCounter);
            }
            // Counts every child, labelled or not, so the numbers match child positions.
            forLoopCounter++;
        }
    }
	
	string formatCounter(int index)
    {
        return(index + "/" + numberOfChildrens);
    }
}
