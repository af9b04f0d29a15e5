/*
 * Destroys the room instantly through the RoomDamageHandler on the Room-tagged object when this
 * object collides or overlaps with the Room (if killOnRoomCollision) or with any tag in
 * tagsWhichKillsRoom, and disables every script in scriptsToDisable. Solid collisions can also
 * kill Furniture-tagged pieces. killDisabled turns all of it off.
 */
using System.Collections.Generic;
using UnityEngine;

public class InstantKillRoomOnCollision : MonoBehaviour {


    public bool killOnRoomCollision = true;
    public bool killDisabled;
    public bool killFurniturePieces;
    public List<MonoBehaviour> scriptsToDisable;
    public List<string> tagsWhichKillsRoom;
    private RoomDamageHandler roomDamage;

    void Start ()
    {
        // Looked up once, so an object tagged Room must exist when Start runs.
        roomDamage = GameObject.FindGameObjectWithTag("Room").GetComponent<RoomDamageHandler>();
	}


    void OnCollisionEnter2D(Collision2D coll)
    {
        if (killDisabled)
        {
            return;
        }

        if(coll.gameObject.tag == "Room" && killOnRoomCollision)
        {
            //instant room destroy
            killRoom(coll.gameObject);
        }


        // This loop ignores killOnRoomCollision, so listing Room here kills even with that flag
        // off, and a match on both kills twice.
        foreach(var tag in tagsWhichKillsRoom)
        {
            if(coll.gameObject.tag == tag)
            {
                killRoom(coll.gameObject);
            }
        }
        

        // Only solid collisions kill furniture; the trigger handler has no such branch. The hit
        // object must carry FurnitureProperties.
        if(killFurniturePieces && coll.gameObject.tag == "Furniture")
        {
            coll.gameObject.GetComponent<FurnitureProperties>().killThisFurniture();
        }


    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (killDisabled)
        {
            return;
        }

        if (coll.gameObject.tag == "Room" && killOnRoomCollision)
        {
            //instant room destroy
            killRoom(coll.gameObject);
        }

        foreach (var tag in tagsWhichKillsRoom)
        {
            if (coll.tag == tag)
            {
                killRoom(coll.gameObject);
            }
        }

    }

    /// <summary>
    /// Destruction always goes to the handler cached in Start, whichever object was hit.
    /// </summary>
    private void killRoom(GameObject o)
    {
        roomDamage.instantDestroy();
        foreach (var script in scriptsToDisable)
        {
            script.enabled = false;
        }
    }
}
