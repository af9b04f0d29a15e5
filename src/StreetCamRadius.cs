using UnityEngine;

public class StreetCamRadius : MonoBehaviour {

  RoomDamageHandler room;
  // Use this for initialization
  void Start() {
    room = GameObject.FindGameObjectWithTag("Room").GetComponent<RoomDamageHandler>();

  }

  // Update is called once per frame
  void Update() {

  }
  /// <summary>
  /// Any tagged room touching this trigger destroys the room at once.
  /// </summary>
  void OnTriggerEnter2D(Collider2D collision) {
    if (collision.tag == "Room")
      room.instantDestroy();
  }
}
