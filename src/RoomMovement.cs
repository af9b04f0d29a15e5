using UnityEngine;

/// <summary>
/// Pushes the parent room body while a player stands in this trigger; only the Left direction
/// applies force.
/// </summary>
public class RoomMovement : MonoBehaviour
{
    public enum RoomMovementTrigger { Left, Right, Top, Bot };
    public RoomMovementTrigger MovementTrigger;
    public float RoomMovementSpeed;

    private Rigidbody2D _rigid;
    // Start is called before the first frame update
    void Start()
    {
        // The room body sits on the parent, so this object must be a child of the room.
        _rigid = this.transform.parent.GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.tag == "Player")
        {
            if (MovementTrigger == RoomMovementTrigger.Left)
            {
                // AddForce in OnTriggerStay2D applies once per physics step while the player
                // overlaps, so the push scales with fixed timestep.
                _rigid.AddForce(new Vector2(-RoomMovementSpeed, 0));
            }
        }
    }
}
