/*
 * Tracks through its trigger collider which Furniture-tagged objects and players are inside the
 * room space. Start counts the furniture and players in the scene. OnTriggerStay2D adds furniture
 * and marks players inside, while OnTriggerExit2D removes them, records that furniture was lost
 * and calls onExitRoomAction. Update derives FurnitureInsideRoom from the counts, and it is always
 * true with a single player.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomSpaceCheck : MonoBehaviour
{
    public System.Action onExitRoomAction;
    private List<GameObject> furnitures;
    private List<PlayerMovement> plMovements;

    public int FurnitureInSceneCount { get;  private set; }
    public bool FurnitureInsideRoom {get; private set;}
    public int FurnitureInsideCount{
        get{
            return furnitures.Count;
        }
    }
    public bool playersInsideRoom { get; private set; }
    public bool FurnitureLostAtLeastOnce {get; private set;}
    
    private bool singleplayer;

    [System.Obsolete("used for old prototypes, now unused. Please don use this")]
    public int furnitureRemainingCount {
        get {
            return this.FurnitureInSceneCount - furnitures.Count;   
        }
    }

    private void Start()
    {
        furnitures = new List<GameObject>();
        plMovements = new List<PlayerMovement>();
        // This is a snapshot taken in Start, and excludeFurniture lowers it when a piece should
        // stop counting.
        FurnitureInSceneCount = GameObject.FindGameObjectsWithTag("Furniture").Length;

        foreach(GameObject g in GameObject.FindGameObjectsWithTag("Player")) {
            plMovements.Add(g.GetComponent<PlayerMovement>());
        }

        // Exactly one Player-tagged object means single player; zero players counts as
        // multiplayer.
        if(GameObject.FindGameObjectsWithTag("Player").Length == 1) {
            singleplayer = true;
        } else {
            singleplayer = false;
        }

        FurnitureLostAtLeastOnce = false;
    }

    private void Update()
    {
        if(singleplayer) {
            FurnitureInsideRoom = true;
        } else {
            // Needs exact equality: 3 counted and 3 inside gives true, but after excludeFurniture
            // lowers the count to 2 while all 3 remain inside, it gives false.
            FurnitureInsideRoom = furnitures.Count == FurnitureInSceneCount;
        }
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        // The Contains check keeps each object listed once, although the stay callback fires every
        // physics step.
        if(coll.tag == "Furniture" && !furnitures.Contains(coll.gameObject)) {
            furnitures.Add(coll.gameObject);
        }

        int i = 0;
        foreach(PlayerMovement g in plMovements) {
            // Players are matched by GameObject name, so two players with the same name are both
            // flagged by either one's collider.
            if(coll.name == g.gameObject.name) {
                g.insideRoomSpace = true;
            }
            if(g.insideRoomSpace) {
                i += 1;
            }
        }

        // True when every tracked player is inside, or there are no players.
        this.playersInsideRoom = (i == plMovements.Count);
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if(coll.tag == "Furniture" && furnitures.Contains(coll.gameObject)) {
            this.FurnitureLostAtLeastOnce = true;
            furnitures.Remove(coll.gameObject);
        }

        foreach(PlayerMovement g in plMovements) {
            if(coll.name == g.gameObject.name) {
                g.insideRoomSpace = false;
                // One player leaving clears the flag until the next stay callback recounts, and
                // onExitRoomAction runs once for each matching player.
                this.playersInsideRoom = false;

                if(onExitRoomAction != null) {
                    onExitRoomAction();
                }
            }
        }
    }

    public void excludeFurniture() {
        FurnitureInSceneCount -= 1;
    }

    public int getFurnitureCountInsideInPercents() {
        if(FurnitureInsideCount == 0) {
            return 0;
        }

        // Example: 4 counted and 3 inside gives 25 * 3 = 75.
        float percentForOne = 100f / FurnitureInSceneCount;
        return (int)(percentForOne * FurnitureInsideCount);
    }
}
