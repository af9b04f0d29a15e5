using UnityEngine;

public class ElevatorMovement : ElevationDynamicBase {
  public float elevatorSpeed;
  public Vector3 positionToMove;
  public BoxCollider2D furnitureBlockCheck;
  public bool stopOnFurnitureOut;

  Vector3 destinationPosition;
  Vector3 originalPosition;
  int playersOnPlatform;
  RoomSpaceCheck roomSpace;
  AudioSource audioS;
  bool soundTriggered; //prevents infinite start of sound
  bool elevIsMoving;

  enum ElevatorState { Stop, Ascending, Descending }
  ElevatorState elevState;

  protected override void Start() {
    base.Start();
    elevState = ElevatorState.Stop;
    audioS = GetComponent<AudioSource>();
    roomSpace = GameObject.FindGameObjectWithTag("RoomSpace").GetComponent<RoomSpaceCheck>();
    // Computed before anything moves, so the target is start position plus positionToMove.
    destinationPosition = calculateDestinationPosition();
    originalPosition = transform.position; //save starting position
  }

  /// <summary>
  /// Movement uses the state set in Update, so it can lag it by a frame.
  /// </summary>
  void FixedUpdate() {
    if (roomDamage.roomDestroyed) {
      audioS.Stop();
      return;
    }
    // With stopOnFurnitureOut set, the elevator freezes wherever it is while furniture sits
    // outside the room.
    if (!roomSpace.FurnitureInsideRoom&&stopOnFurnitureOut) {//elevator will not move with furniture outside room
      return;
    }
    switch (elevState) {
      case ElevatorState.Ascending:
        transform.position = Vector3.MoveTowards(transform.position, destinationPosition, elevatorSpeed * Time.deltaTime);
        elevIsMoving = true;
        break;
      case ElevatorState.Descending:
        transform.position = Vector3.MoveTowards(transform.position, originalPosition, elevatorSpeed * Time.deltaTime);
        elevIsMoving = true;
        break;
      case ElevatorState.Stop:
        elevIsMoving = false;
        break;
    }
  }

  void Update() {
    elevState = getElevatorState();
    if (elevIsMoving&&!soundTriggered) {//activation of elevator sound
      soundTriggered = true;
      audioS.Play();
    }
    // Stopping resets the latch so the sound restarts next time it moves.
    if (elevState == ElevatorState.Stop) { //deactivation of elevator sound
      soundTriggered = false;
      audioS.Stop();
    }
  }
  void OnDrawGizmos() { //gizmo for different elevator position
    Gizmos.color = Color.black;
    // In play mode this draws from the current position, so the line moves with the elevator.
    Gizmos.DrawLine(transform.position, calculateDestinationPosition());
  }

  Vector3 calculateDestinationPosition() { //calculates the destination point
    return transform.position + positionToMove;
  }

  ElevatorState getElevatorState() {
    // Furniture with an enabled collider overlapping the check box stops the elevator, whatever
    // else is aboard.
    if (furnitureBlockCheck != null) { //button check
      foreach (Collider2D coll in furnituresColliders) {
        if (coll.Distance(furnitureBlockCheck).isOverlapped&&coll.enabled) {//if furniture is over the button, elevator will stop
          return ElevatorState.Stop;
        }
      }

    }
    // Rises only when the whole room and every player are aboard; reaching the target uses exact
    // Vector3 equality, which MoveTowards hits exactly.
    if (onElevatorTriggers==numberOfRoomExitTriggers&&playersOnPlatform==playersList.Count) {
      //if all player are on elevator, no furnitures and room are on elevator
      if (transform.position==destinationPosition) {
        return ElevatorState.Stop;
      }else {
        return ElevatorState.Ascending;
      }
    }else if (onElevatorTriggers==0&&playersOnPlatform==0) {//if none of furnitures, player and room are on elevator
      if (transform.position==originalPosition) {
        return ElevatorState.Stop;
      }else {
        return ElevatorState.Descending;
      }
    }
    return ElevatorState.Stop; //in other cases, stop elevator
  }
  protected override void OnTriggerEnter2D(Collider2D coll) {
    // Base runs first so parenting happens before the player count changes.
    base.OnTriggerEnter2D(coll);
    if (coll.tag == "Player") playersOnPlatform++;
  }
  protected override void OnTriggerExit2D(Collider2D coll) {
    base.OnTriggerExit2D(coll);
    if (coll.tag == "Player") playersOnPlatform--;
  }
}
