/*
 * Menu button that changes the deathmatch frag limit by fragAddAmount: navigating left subtracts
 * it and right adds it, while up and down are ignored. The other overrides only forward to the
 * base sound-trigger class.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DeathmatchUISetFragButton : ButtonsSoundTrigger, IMoveHandler {
    public int fragAddAmount;
    DeathmatchController dmcontroller;
    public override void Start() {
        base.Start();
        dmcontroller = GameObject.FindGameObjectWithTag("GameController").GetComponent<DeathmatchController>();
    }

    public override void Update() {
        base.Update();
    }

    public void OnMove(AxisEventData eventData) {
        if (eventData.moveDir == MoveDirection.Up || eventData.moveDir == MoveDirection.Down) {
            return;
        }

        if (eventData.moveDir == MoveDirection.Left) {
            // The select sound plays only when setFragLimit returns false.
            if (dmcontroller.setFragLimit(-fragAddAmount)) { } else playSound(selectSound);
        }
        if (eventData.moveDir == MoveDirection.Right) {
            if (dmcontroller.setFragLimit(fragAddAmount)){ } else playSound(selectSound);
        }
    }

    public override void OnSelect(BaseEventData eventData) {
        base.OnSelect(eventData);
    }

    public override void OnSubmit(BaseEventData eventData) {
        base.OnSubmit(eventData);
    }
}
