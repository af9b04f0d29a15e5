/*
 * Each frame, shows the localized name of the highlighted level, looked up through a per-level
 * list of text ids.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelSelectionLevelNameChanger : MonoBehaviour {
	
    public List<int> levelsTextId;


	Text levelNameText;
	
	void Start () 
	{
		levelNameText = GetComponent<Text>();
	}

    private void Update()
    {
        levelNameText.text = TextLanguageSelector.getTextFromLanguageFile(getIdTextNumber(), "name missing in text file");
    }

    private int getIdTextNumber()
    {
        if (levelsTextId.Count == 0)
            return -100;

        // Level ids count from 1, so a highlighted level 3 reads levelsTextId[2]; the -100 above
        // is passed on when the list is empty.
        return levelsTextId[LevelSelectionButtonHandler.highlightedLevelId - 1];
    }
}
