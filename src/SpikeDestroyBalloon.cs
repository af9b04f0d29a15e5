/*
 * Destroys the room when this spike is hit. A Balloon-tagged collider triggers the room's instant
 * destruction, removes the balloon, destroys every Joint2D found on the room at Start and plays
 * the pop sound. While destroyRoom is set, hitting the Room-tagged object also destroys it
 * instantly.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpikeDestroyBalloon : MonoBehaviour
{
    public AudioClip baloonPopup;
    [Range(0f, 1f)]
    public float poppupVolume;

    public bool destroyRoom = true;

    private GameObject room;
    private List<Joint2D> roomJoints;
    private RoomDamageHandler roomDmg;

    // Start is called before the first frame update
    void Start()
    {
        room = GameObject.FindGameObjectWithTag("Room");
        roomDmg = room.GetComponent<RoomDamageHandler>();
        // The joint list is taken once here, so joints added to the room later are not removed.
        roomJoints = new List<Joint2D>(room.GetComponents<Joint2D>());
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionEnter2D(Collision2D coll)
    {

        if (coll.gameObject.tag == "Balloon")
        {
            roomDmg.instantDestroy();

            Destroy(coll.gameObject);

            foreach (Joint2D j in roomJoints)
            {
                Destroy(j);
            }

            SoundPoolController.instance.playSound(baloonPopup, poppupVolume);
        }

        if(coll.gameObject.tag == "Room" && destroyRoom)
        {
            if (destroyRoom)
            {
                roomDmg.instantDestroy();
            }
        }
    }
}
