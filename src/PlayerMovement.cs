/*
 * Drives a player body from a shared controls asset. Each physics step adds force along the stored
 * axes times MovementSpeed. While there is no input, the player is inside the room space and has a
 * parent body, the player's velocity is set to the parent's so it rides along. Steps are skipped
 * while the time scale is zero.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class PlayerMovement : MonoBehaviour
{
    public float MovementSpeed;
    public ForceMode2D ForceMode;

    public PlayerControlsScriptableObject Player;

    [HideInInspector]
    public bool insideRoomSpace = false;

    private Rigidbody2D parentRigid;
    private Rigidbody2D rigid;

    public bool IsInputFromMovement { get { return (Player.Horizontal != 0f || Player.Vertical != 0f); } }
    /// <summary>
    /// MovementSpeed divided by linear drag; e.g. 20 with drag 4 gives 5, and zero drag gives
    /// infinity.
    /// </summary>
    public float maxSpeed { get { return MovementSpeed / rigid.drag; } }
    public bool playerMoving { get; private set; }

    void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
        if(transform.parent != null) 
        {
            parentRigid = transform.parent.GetComponent<Rigidbody2D>();
        }
    }

    void FixedUpdate()
    {
        if (Time.timeScale == 0)
        {
            //stop force add calculation while the game is paused
            return;
        }

        rigid.AddForce(new Vector2(Player.Horizontal, Player.Vertical) * MovementSpeed, ForceMode);

        if(parentRigid != null && Player.Horizontal == 0f && Player.Vertical == 0f && insideRoomSpace)
        {
            //apply parent inertia
            rigid.velocity = parentRigid.velocity;
        }

        // Any nonzero velocity counts as moving, including velocity copied from the parent.
        playerMoving = (rigid.velocity != Vector2.zero);
    }
}
