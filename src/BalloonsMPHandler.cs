/*
 * Detaches the parent room by destroying its joints, then destroys it through the parent's damage
 * handler, when a Furniture-tagged collider leaves this trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class BalloonsMPHandler : MonoBehaviour {
    List<Joint2D> roomJoints;
    RoomDamageHandler roomDmg;
    // Use this for initialization
    void Start() {

        // Both are read from the parent object, which must carry them.
        roomJoints = new List<Joint2D>(transform.parent.GetComponents<Joint2D>());
        roomDmg = transform.parent.GetComponent<RoomDamageHandler>();
    }

    // Update is called once per frame
    void Update() {

    }

    void OnTriggerExit2D(Collider2D coll) {
        if (coll.tag == "Furniture") {
            foreach (var joint in roomJoints) {
                Destroy(joint);
            }
            roomDmg.instantDestroy();
        }
    }
}
