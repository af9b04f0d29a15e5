/*
 * Tracks a player's contact with objects tagged Room or Furniture for other scripts to read, and
 * calls touchRoomAction on each new contact.
 */
using System;
using UnityEngine;

public class PlayerTouchRoomDetectionHandler : MonoBehaviour {

    private void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.tag == "Room" || coll.gameObject.tag == "Furniture")
        {
            if(this.touchRoomAction != null)
            {
                this.touchRoomAction.Invoke();
            }
        }    
        if (coll.gameObject.tag == "Room" || coll.gameObject.tag == "Furniture")
        {
            // playerTouchedRoom latches true on the first contact and is never cleared here.
            if (!this.playerTouchedRoom)
            {
                this.playerTouchedRoom = true;
                
            }
        }
    }

    private void OnCollisionStay2D(Collision2D coll){
        if (coll.gameObject.tag == "Room" || coll.gameObject.tag == "Furniture")
        {
            this.OnCollision = true;
        }
    }

    private void OnCollisionExit2D(Collision2D coll){
        // Leaving any one such collider clears OnCollision even if another is still touched; that
        // remaining contact sets it again on its next stay callback.
        if (coll.gameObject.tag == "Room" || coll.gameObject.tag == "Furniture")
        {
            this.OnCollision = false;
        }
    }

    public bool playerTouchedRoom;

    public bool OnCollision { get; private set; }
    public Action touchRoomAction;
}
