/*
 * Caches the joints of the Room-tagged object at Start and destroys them all when a Room-tagged
 * collider enters this trigger.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Collider2D))]
public class RemoveBaloonsFromRoomTrigger : MonoBehaviour {
    List<Joint2D> roomJoints;
    // Use this for initialization
    void Start() {
        roomJoints = new List<Joint2D>(GameObject.FindGameObjectWithTag("Room").GetComponents<Joint2D>());
    }

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.tag == "Room") {
            deteachRoom();
        }
    }
    void deteachRoom() {
        foreach (var joint in roomJoints) {
            Destroy(joint);
        }
    }
}
