/*
 * Shows and hides a popup Text on the first child, and fetches the localised string through
 * TextLanguageSelector only when a different id is requested.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonPoppupTextHandler : MonoBehaviour {

	private Text poppupText;
	/// <summary>
	/// -1 means no text has been loaded yet.
	/// </summary>
	private int textId = -1;

	// Use this for initialization
	void Start () {
		poppupText = transform.GetChild(0).GetComponent<Text>();
		poppupText.enabled = false;
	}

	public void enableText(int textIdToDisplay) {

		if(textId == -1 || textId != textIdToDisplay) {
			textId = textIdToDisplay;
			poppupText.text = TextLanguageSelector.getTextFromLanguageFile(textIdToDisplay);
		}
		poppupText.enabled = true;
	}

	public void disableText() {
		poppupText.enabled = false;
	}
	
}
