/*
 * Deactivates its own GameObject when the Room-tagged object's RoomDamageHandler raises
 * OnRoomDestroy.
 */
using UnityEngine;

public class ObjectDisableOnRoomDestroy : MonoBehaviour {

    private RoomDamageHandler roomDmg;
	void Start () {

        roomDmg = GameObject.FindGameObjectWithTag("Room").GetComponent<RoomDamageHandler>();

        roomDmg.OnRoomDestroy += disableOBject;
       
    }

    void disableOBject()
    {
        this.gameObject.SetActive(false);
    }
}
