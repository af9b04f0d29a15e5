/*
 * Hockey menu and panel UI: a label mirroring the goal limit, a selection screen that is hidden
 * once a limit is chosen, buttons that change the limit, and a panel for score or loss text. Each
 * one reads the HockeyController's static state or calls the controller found by the
 * GameController tag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
///UI
public class HockeyUIFragsScreenCounter : MonoBehaviour {

    Text frags;

    void Start() {
        frags = GetComponent<Text>();
    }

    void Update() {
        frags.text = HockeyController.goalsLimit.ToString();
    }
}

public class HockeyUIFragScreenHandler : MonoBehaviour {
    HockeyController controller;


    void Start() {
        controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<HockeyController>();
        // fragsSelected is static, so reloads after the first round skip this screen.
        if (HockeyController.fragsSelected) {
            gameObject.SetActive(false);
        } else {
            gameObject.SetActive(true);
        }
    }

    public void startMatchAction() {
        controller.startMatch();
        gameObject.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
    }

}

public class HockeyUISetFragButton : MonoBehaviour, IMoveHandler {
    public int fragAddAmount;
    HockeyController controller;
    // Use this for initialization
    void Start() {
        controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<HockeyController>();
    }

    public void OnMove(AxisEventData eventData) {
        // Example: with fragAddAmount 1, Left returns and Right adds 1; with -1, only Left acts.
        if (eventData.moveDir == MoveDirection.Left && fragAddAmount > 0) {
            return;
        }
        if (eventData.moveDir == MoveDirection.Right && fragAddAmount < 0) {
            return;
        }
        if (eventData.moveDir == MoveDirection.Up || eventData.moveDir == MoveDirection.Down) {
            return;
        }
        controller.addGoalsLimit(fragAddAmount);
    }
}

public class HockeyUiStatePanel : MonoBehaviour {
    public Button firstSelected;
    /// <summary>
    /// This field is static, so every instance writes to the Text of whichever instance woke last.
    /// </summary>
    static Text text;

    void Awake() {

        text = gameObject.GetComponentInChildren<Text>();
    }
    void OnEnable() {
        if (firstSelected != null)
            firstSelected.Select();
    }
    void OnDisable() {

    }

    public void setText(string state, PlayerColorEnum playerColor) {
        if (state == "reset") {
            // Example: JIM gives "JIM scored!". In "restart" the loser named is the other player,
            // and NONE leaves the text unchanged.
            text.text = playerColor + " scored!";
        } else if (state == "restart") {
            if (playerColor == PlayerColorEnum.JIM) {
                text.text = "JOE LOST.";
            } else if (playerColor == PlayerColorEnum.JOE) {
                text.text = "JIM LOST.";
            }
        }

    }
}
