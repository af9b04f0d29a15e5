/*
 * At Start, labels the mode-switch prompt with localized text naming the other mode: the
 * switch-to-coop text in singleplayer, and the switch-to-singleplayer text in coop.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionSPMPIdentificatorText : MonoBehaviour {

    Text spmpText;

    public int switchToMpTextId;
    public int switchToSpTextId;

    // Use this for initialization
    void Start () {
        spmpText = GetComponent<Text>();

        if (LevelSelectionSpMpChangeHandler.type == GameModeType.Singleplayer)
        {
            spmpText.text = TextLanguageSelector.getTextFromLanguageFile(switchToMpTextId, string.Empty);
        }
        else if (LevelSelectionSpMpChangeHandler.type == GameModeType.Coop)
        {
            spmpText.text = TextLanguageSelector.getTextFromLanguageFile(switchToSpTextId, string.Empty);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
