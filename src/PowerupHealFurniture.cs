using UnityEngine;

public class PowerupHealFurniture : MonoBehaviour {
    RoomDamageHandler roomDmg;
    // Use this for initialization
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {

    }

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.tag == "Room") {
            roomDmg = coll.GetComponent<RoomDamageHandler>();
            // Furniture damage is paused for 3 seconds during the heal, on every entry of a Room
            // collider.
            roomDmg.temporarilyDisableFurnitureDamage(3f);
            roomDmg.healFurniture();
        }
    }
}
