/*
 * Each frame shows Joe's blue score, Jim's red score or the static goal limit, according to
 * scoreSide.
 */
using UnityEngine;
using UnityEngine.UI;

public class HockeyGUIText : MonoBehaviour {
    public PlayerColorEnum scoreSide;
    Text score;
    HockeyController controller;
    
	// Use this for initialization
	void Start () {
        controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<HockeyController>();
        score = GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {
	    // JOE is shown from actualBlueScore and JIM from actualRedScore.
	    if(scoreSide == PlayerColorEnum.JOE) {
            score.text = "Joe: " + controller.actualBlueScore;
        } else if(scoreSide == PlayerColorEnum.JIM) {
            score.text = "Jim: " + controller.actualRedScore;
        } else if (scoreSide == PlayerColorEnum.NONE) {
            score.text = "Score limit: " + HockeyController.goalsLimit;
        }
    }
}
