/*
 * Destroys each component in componentsToDisable when the Room-tagged object's RoomDamageHandler
 * raises OnRoomDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestroyComponentOnRoomDestroy : MonoBehaviour {

    public List<Component> componentsToDisable;

    private RoomDamageHandler roomDmg;
    void Start()
    {
        roomDmg = GameObject.FindGameObjectWithTag("Room").GetComponent<RoomDamageHandler>();
        roomDmg.OnRoomDestroy += disableComponent;

    }

    void disableComponent()
    {
        foreach(var c in componentsToDisable)
        {
            Destroy(c);
        }
    }
}
