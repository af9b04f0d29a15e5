/*
 * Replaces this Text with the string for textId from the root's CanvasLanguageController, and
 * keeps the existing text when textId is 0 or the lookup is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameTextLocalisationSelector : MonoBehaviour {

	public int textId;

	private Text buttonText;
	private CanvasLanguageController languageController;

	// Use this for initialization
	void Start () { 
		languageController = transform.root.GetComponent<CanvasLanguageController>();
		buttonText = GetComponent<Text>();
		if(textId == 0 || languageController.getText(textId) == string.Empty) {
			return;
		}
		buttonText.text = languageController.getText(textId);
		
	}
	

}
