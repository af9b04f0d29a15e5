using UnityEngine;

public class RoomOnWheelsDeteachWheels : MonoBehaviour
{
    private HingeJoint2D wheelJoint;
    private LevelDamageLimitController lvlDamage;

    public Transform wheelTransform;

    // Start is called before the first frame update
    void Start()
    {
        lvlDamage = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelDamageLimitController>();
        wheelJoint = GetComponent<HingeJoint2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame once the room is destroyed, so the wheel keeps copying wheelTransform's
        // rotation after its hinge is released.
        if (lvlDamage.roomDestroyed && wheelJoint != null)
        {
            wheelJoint.enabled = false;

            if(transform != null)
            {
                transform.rotation = wheelTransform.rotation;
            }
        }
    }
}
