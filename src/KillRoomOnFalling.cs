/*
 * Kill zone whose trigger reacts to the first Room or Furniture collider that enters it. That
 * entry turns off the camera clamps of every player and this object's FurnitureDeadZone if
 * present. After timeToKill seconds it destroys the room and disables movement. killTriggered
 * stops later entries from starting more delayed kills.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KillRoomOnFalling : MonoBehaviour {

  List<GameObjectCameraClamp> clamps;
  PlayerMovement plMovement;
  RoomDamageHandler roomDmg;
  bool killTriggered;
  
  public float timeToKill=2f;

  // Use this for initialization
  void Start() {
    killTriggered = false;
    clamps = new List<GameObjectCameraClamp>();

    plMovement = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>();
    roomDmg = GameObject.FindGameObjectWithTag("Room").GetComponent<RoomDamageHandler>();

     foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player")){
      clamps.Add(player.GetComponent<GameObjectCameraClamp>());
    }

  }
  void OnTriggerEnter2D(Collider2D coll) {
    if (killTriggered)
      return;

    if (coll.tag == "Room" || coll.tag == "Furniture") {
      foreach (GameObjectCameraClamp clamp in clamps) {
        clamp.enabled = false;
      }
      if (GetComponent<FurnitureDeadZone>()) {
        GetComponent<FurnitureDeadZone>().enabled = false;
      }
      StartCoroutine(killPlayerWithDelay());
      killTriggered = true;
    }
    
  }

  IEnumerator killPlayerWithDelay() {
    yield return new WaitForSeconds(timeToKill);
    roomDmg.instantDestroy();
    // Only the PlayerMovement of the first Player found at Start is disabled.
    plMovement.enabled = false;
  }
}
