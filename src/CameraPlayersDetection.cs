/*
 * Centres the main camera on the object tagged "Room" and chooses the ProCamera2D targets. With
 * one player it turns off zoom-to-fit and follows the room, plus the player when addJimForSingle
 * is set. With any other count it follows each player. Awake disables the component when no Room
 * exists, and a disabled component also gets no Start. When disableCameraOnRoomDestroy is set, the
 * room's OnRoomDestroy removes all camera targets.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Com.LuisPedroFonseca.ProCamera2D.ProCamera2D))]
public class CameraPlayersDetection : MonoBehaviour {

    private List<GameObject> players;

    public bool addJimForSingle = true;


    private Transform room;


    private Camera mainCam;

    public bool disableCameraOnRoomDestroy = true;
	void Awake () {

        if(GameObject.FindGameObjectWithTag("Room") == false)
        {
            this.enabled = false;
            return;
        }



        mainCam = Camera.main;

        // Keeps the camera's z so that only x and y move to the room.
        float prevZ = mainCam.transform.position.z;


        room = GameObject.FindGameObjectWithTag("Room").transform;

        mainCam.transform.
         position = new Vector3(room.position.x, room.position.y, prevZ);


        if(disableCameraOnRoomDestroy)
        {
            room.
                GetComponent<RoomDamageHandler>().OnRoomDestroy += disableCameraTrack;
        }


    }

    // Use this for initialization
    void Start () {

        players = new List<GameObject>();

        players.AddRange(GameObject.FindGameObjectsWithTag("Player"));
        // A count of zero also takes the else branch, which then adds no target at all.
        if (players.Count == 1)
        {


            mainCam.GetComponent
                <Com.LuisPedroFonseca.ProCamera2D.ProCamera2DZoomToFitTargets>().enabled = false;

            Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.AddCameraTarget(room, 1f, 1f, 0, default(Vector2));

            if (addJimForSingle == true)
            {
                Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.AddCameraTarget(players[0].transform, 1f, 1f, 0, default(Vector2));
            }
        }
        else
        {
            
            foreach (var player in players)
            {
                Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.AddCameraTarget(player.transform, 1f, 1f, 0, default(Vector2));
            }
        }

    }



    void disableCameraTrack()
    {
        Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.RemoveAllCameraTargets();
    }

}
