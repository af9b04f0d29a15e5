/*
 * Base for moving platforms that carry what stands on them by reparenting it. Trigger enter and
 * exit events parent Player, Furniture and FurnitureChunk objects to this transform or release
 * them to the scene root. The same events count how many ExitTrigger colliders overlap the
 * platform. The Room is parented only when that count matches the number of ExitTrigger objects
 * found at Start, and it is released only when the count falls back to zero. Start also caches the
 * players, the furniture colliders and the damage controller for subclasses.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Collider2D))]
public class ElevationDynamicBase: MonoBehaviour {
  protected List<Transform> furnitures;
  protected List<Collider2D> furnituresColliders;
  protected int numberOfRoomExitTriggers;
  protected int onElevatorTriggers;
  protected Transform roomTransform;
  protected List<Transform> playersList;
  protected LevelDamageLimitController roomDamage;

  // Use this for initialization
  protected virtual void Start() {
    roomDamage = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelDamageLimitController>();
    onElevatorTriggers=0;
    numberOfRoomExitTriggers = GameObject.FindGameObjectsWithTag("ExitTrigger").Length;
    roomTransform = GameObject.FindGameObjectWithTag("Room").transform;
    playersList = new List<Transform>();
    foreach (var item in GameObject.FindGameObjectsWithTag("Player")) {
      playersList.Add(item.transform);
    }
    furnitures = new List<Transform>();
    furnituresColliders = new List<Collider2D>();
    foreach (var item in GameObject.FindGameObjectsWithTag("Furniture")) {
      furnitures.Add(item.transform);
      furnituresColliders.Add(item.GetComponent<Collider2D>());
    }
  }

  protected virtual void OnTriggerExit2D(Collider2D coll) {
    if (coll.tag == "ExitTrigger") onElevatorTriggers--;

    if (coll.tag == "Player") coll.transform.parent = null;
    if (coll.tag == "Furniture") coll.transform.parent = null;
    if (coll.tag == "FurnitureChunk") coll.transform.parent = null;

    // With two exit triggers: both inside parents the room, one leaving keeps it parented, and
    // both leaving release it.
    if (onElevatorTriggers == 0) {
      roomTransform.parent = null;
    }
  }
  protected virtual void OnTriggerEnter2D(Collider2D coll) {
    if (coll.tag == "ExitTrigger") onElevatorTriggers++;
    if (coll.tag == "Player") coll.transform.parent = this.transform;
    if (coll.tag == "Furniture") coll.transform.parent = this.transform;
    if (coll.tag == "FurnitureChunk") coll.transform.parent = this.transform;

    if (onElevatorTriggers == numberOfRoomExitTriggers) {
        roomTransform.parent = transform;
    } 
  }
}
