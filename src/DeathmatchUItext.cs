/*
 * Each frame writes this player's score against the frag limit, such as "JIM: 2/5", or for NONE
 * the localised frag-limit label followed by the limit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DeathmatchUItext : MonoBehaviour {
    public PlayerColorEnum playerColor;
    public int fragLimitTextId = 5;
    Text scoreText;
    DeathmatchController controller;

    // Use this for initialization
    void Start() {
        controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<DeathmatchController>();
        scoreText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update() {

        if (playerColor == PlayerColorEnum.JIM) {
            // JIM is paired with the static RedScore and JOE with BlueScore.
            scoreText.text = "JIM: " + DeathmatchController.RedScore + "/" + DeathmatchController.FragLimit;
        } else if (playerColor == PlayerColorEnum.JOE) {
            scoreText.text = "JOE: " + DeathmatchController.BlueScore + "/" + DeathmatchController.FragLimit;
        } else if (playerColor == PlayerColorEnum.NONE) {
            // "Frag limit" is passed as the second argument alongside the language-file id.
            scoreText.text = TextLanguageSelector.getTextFromLanguageFile(fragLimitTextId, "Frag limit") +": " + DeathmatchController.FragLimit;
        }
    }
}
