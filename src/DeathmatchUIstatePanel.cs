/*
 * Shows a round or match result text from the language file, plus a picture of one player. With
 * "reset" it reports who was fragged, or a draw for NONE. With "restart" it reports the winner,
 * and a JIM argument shows Joe's win text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathmatchUIstatePanel : MonoBehaviour {

    /// <summary>
    /// This field is static, so all instances share the Text found by whichever instance woke last.
    /// </summary>
    static Text text;
    public Image jimFraggedImage;
    public Image joeFraggedImage;

    public int jimFraggedTextId;
    public int joeFraggerTextId;
    public int jimWonTextId;
    public int joeWonTextId;
    public int drawTextId;

    // Use this for initialization
    void Awake() {
        text = gameObject.GetComponentInChildren<Text>();
    }

    public void setText(string state, PlayerColorEnum playerColor) {
        if (state == "reset") {
            if (playerColor == PlayerColorEnum.JIM) {
                text.text = TextLanguageSelector.getTextFromLanguageFile(jimFraggedTextId, string.Empty);
                joeFraggedImage.enabled = false;
                jimFraggedImage.enabled = true;
            } else if (playerColor == PlayerColorEnum.JOE) {
                text.text = TextLanguageSelector.getTextFromLanguageFile(joeFraggerTextId, string.Empty);
                joeFraggedImage.enabled = true;
                jimFraggedImage.enabled = false;
            }else if (playerColor == PlayerColorEnum.NONE) {
                text.text = TextLanguageSelector.getTextFromLanguageFile(drawTextId, string.Empty);
            }
        } else if (state == "restart") {
            if (playerColor == PlayerColorEnum.JIM) {
                text.text = TextLanguageSelector.getTextFromLanguageFile(joeWonTextId, string.Empty);
                joeFraggedImage.enabled = false;
                jimFraggedImage.enabled = true;
            } else {
                text.text = TextLanguageSelector.getTextFromLanguageFile(jimWonTextId, string.Empty);
                joeFraggedImage.enabled = true;
                jimFraggedImage.enabled = false;
            }
        }

    }
}
