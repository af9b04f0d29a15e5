/*
 * Lets a hinged painting fall once the level controller reports the room destroyed, by removing
 * its HingeJoint2D, lightening its body and moving it to layer 21.
 */
using UnityEngine;

public class RoomPaintingBehaviour : MonoBehaviour
{
    private LevelDamageLimitController dmgController;
    private HingeJoint2D joint;
    private Rigidbody2D rb;

    private void Start()
    {
        dmgController = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelDamageLimitController>();
        rb = this.GetComponent<Rigidbody2D>();
        joint = this.GetComponent<HingeJoint2D>();
    }

    private void FixedUpdate()
    {
        if(dmgController.roomDestroyed) 
        {
            Destroy(joint);
            rb.mass = .1f;

            this.gameObject.layer = 21; 
        }
    }
}
