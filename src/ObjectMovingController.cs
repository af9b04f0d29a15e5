/*
 * Moves this object in one fixed direction every frame until the level's damage controller reports
 * the room destroyed. Each Update call moves it movenentSpeed units, not scaled by frame time, so
 * the distance covered per second follows the frame rate.
 */
using UnityEngine;

public class ObjectMovingController : MonoBehaviour {

  public enum MovingWallDirection { Left, Right, Up, Down }
  public MovingWallDirection direction;
  public float movenentSpeed;
  LevelDamageLimitController room;

  // Use this for initialization
  void Start() {
    room = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelDamageLimitController>();
  }

  // Update is called once per frame
  void Update() {
    if (room.roomDestroyed)
      return;

    switch (direction) {
      case MovingWallDirection.Left:
        transform.position += Vector3.left * movenentSpeed;
        break;
      case MovingWallDirection.Right:
        transform.position += Vector3.right * movenentSpeed;
        break;
      case MovingWallDirection.Up:
        transform.position += Vector3.up * movenentSpeed;
        break;
      case MovingWallDirection.Down:
        transform.position += Vector3.down * movenentSpeed;
        break;
    }
  }
}
