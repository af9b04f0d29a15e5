/*
 * Fills UI Text from the CanvasLanguageController on the object tagged GameController. Start sets
 * this component's own Text from textId, and the static helpers look the controller up again on
 * each call for other callers. An id that is missing, or whose text is empty, leaves the Text
 * unchanged or returns a fallback string; since getText only holds text when English was active,
 * other languages fall back the same way.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLanguageSelector : MonoBehaviour {

    public int textId;

    Text buttonText;
    CanvasLanguageController languageController;

    void Start()
    {
        languageController = GameObject.FindGameObjectWithTag("GameController").GetComponent<CanvasLanguageController>();
        buttonText = GetComponent<Text>();
        // -100 marks a text that should keep its scene value.
        if (textId == -100 || languageController.getText(textId) == string.Empty)
        {
            return;
        }
        buttonText.text = languageController.getText(textId);
    }
    public static void getTextFromLanguageFile(ref Text uiText, int languageTextId)
    {
        if(GameObject.FindGameObjectWithTag("GameController").GetComponent<CanvasLanguageController>()==null)
            return;
        CanvasLanguageController languageController = GameObject.FindGameObjectWithTag("GameController").GetComponent<CanvasLanguageController>();
        // Id 0 counts as no entry; the Text keeps its current value.
        if (languageTextId == 0 || languageController.getText (languageTextId) == string.Empty)
        {
            return;
        }
        uiText.text = languageController.getText(languageTextId);
    }
    public static void getTextFromLanguageFile(ref Text uiText, int languageTextId,string additionText)
    {
        if (GameObject.FindGameObjectWithTag("GameController").GetComponent<CanvasLanguageController>() == null)
            return;
        CanvasLanguageController languageController = GameObject.FindGameObjectWithTag("GameController").GetComponent<CanvasLanguageController>();
        if (languageTextId == 0 || languageController.getText(languageTextId) == string.Empty)
        {
            return;
        }
        // additionText is appended after the looked-up text, only when the lookup succeeds.
        uiText.text = languageController.getText(languageTextId)+additionText;
    }
    public static string getTextFromLanguageFile(int languageTextId,string defaultText= "")
    {
        // A missing controller returns a fixed error string instead of defaultText.
        if (GameObject.FindGameObjectWithTag("GameController").GetComponent<CanvasLanguageController>() == null)
            return "Language file error";
        CanvasLanguageController languageController = GameObject.FindGameObjectWithTag("GameController").GetComponent<CanvasLanguageController>();
        if (languageTextId == 0 || languageController.getText(languageTextId) == string.Empty)
        {
            return defaultText;
        }

        return languageController.getText(languageTextId);
    }
    public static string getTextFromLanguageFileWithReplacedString(int languageTextId, string insertedString, string defaultText = "")
    {
        if (GameObject.FindGameObjectWithTag("GameController").GetComponent<CanvasLanguageController>() == null)
            return "Language file error";
        CanvasLanguageController languageController = GameObject.FindGameObjectWithTag("GameController").GetComponent<CanvasLanguageController>();
        if (languageTextId == 0 || languageController.getText(languageTextId) == string.Empty)
        {
            return defaultText;
        }

        // Every "^" is replaced: entry "Score: ^" with insertedString "5" returns "Score: 5".
        return languageController.getText(languageTextId).Replace("^", insertedString);
    }
}
