/*
 * Keeps plateRigid kinematic until the number of ExitTrigger colliders inside this trigger equals
 * the count of ExitTrigger-tagged objects found at start. Then, if furniture is required and
 * RoomSpaceCheck reports none inside the room, a warning popup is shown by text ID every frame.
 * Otherwise the plate turns dynamic, the popup is hidden and the check stops for good.
 */
using UnityEngine;

public class PressurePlateRigidActivator : MonoBehaviour {

    public bool requireFurnitureInside = true;
    public Rigidbody2D plateRigid;
    public int furnitureOnPlateWarningIdText;

    private int exitTriggersCount;
    private int triggersOnRoom;
    private RoomSpaceCheck roomSpace;
    CommonPoppupTextHandler poppupText;

    private bool activated;

	// Use this for initialization
	void Start () {
        roomSpace = GameObject.FindGameObjectWithTag("RoomSpace").GetComponent<RoomSpaceCheck>();
        poppupText = GameObject.Find("IngameUICanvas").GetComponentInChildren<CommonPoppupTextHandler>();
        exitTriggersCount = 0;
        plateRigid.bodyType = RigidbodyType2D.Kinematic;
        // Counted once, so ExitTrigger objects created or destroyed later are not reflected.
        triggersOnRoom = GameObject.FindGameObjectsWithTag("ExitTrigger").Length;
	}
	
    void Update()
    {
        if (activated)
            return;

        // With no ExitTrigger objects at all, both counts are zero and this holds on the first
        // frame.
        if(exitTriggersCount == triggersOnRoom)
        {
            if(!requireFurnitureInside || (requireFurnitureInside && roomSpace.FurnitureInsideRoom))
            {
                plateRigid.bodyType = RigidbodyType2D.Dynamic;
                poppupText.disableText();
                activated = true;
                return;
            } else
            {
                poppupText.enableText(furnitureOnPlateWarningIdText);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.tag == "ExitTrigger")
        {
            // Enter and exit keep a running count, so a trigger that leaves undoes its increment.
            exitTriggersCount++;
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag == "ExitTrigger")
        {
            exitTriggersCount--;
        }
    }
}
