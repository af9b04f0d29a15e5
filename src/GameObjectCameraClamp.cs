/*
 * Keeps this object inside the main camera's visible world rectangle. Update recomputes the
 * rectangle each frame and then clamps the position edgeOffset inside its edges. In multiplayer,
 * FixedUpdate checks whether the object sits on the bottom edge with the moving room just above
 * it. If so, respawnPlayer shrinks it to nothing, moves it to a free spot beside another player
 * found through that player's posToRespawn, and grows it back. triggered stops a second respawn
 * from starting until the first has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script class to contrain player to the edges of the camera's viewspace. This class also supports multiplayer respawn.
/// </summary>
public class GameObjectCameraClamp : MonoBehaviour {
    public bool drawDebugRays = false;
    
    public float edgeOffset = 0.5f;

    public float resizeSpeedOnBlock = 0.1f;

    private Rect cameraRect;

    private Camera mainCam;

    /// <summary>
    /// Length of the upward ray that looks for the room above an object resting on the bottom edge.
    /// </summary>
    private float mpRayTopCheck = 0.5f;

    /// <summary>
    /// How far from a player the eight candidate respawn directions reach.
    /// </summary>
    private float respawnDistance = 1f;

    

    /// <summary>
    /// Unnormalised directions: the four diagonals have length √2, so with respawnDistance 1 a
    /// diagonal spot is about 1.41 units away.
    /// </summary>
    private Vector3[] raysToCheck =
    {
        new Vector3(0,1),
        new Vector3(0,-1),
        new Vector3(1,0),
        new Vector3(-1,0),
        new Vector3(1,1),
        new Vector3(-1,-1),
        new Vector3(-1,1),
        new Vector3(1,-1),
    };
    private bool triggered;

    private Rigidbody2D roomRigid;

    private Vector3 startScale;

    /// <summary>
    /// The four touching checks compare the position with the same limits clampMovement uses,
    /// within 0.02, so an object pressed against an edge reads as touching it.
    /// </summary>
    public bool isTouchingRight
    {
        get
        {
            return MechanicsHelper.isAproximate(transform.position.x, cameraRect.xMax - edgeOffset, 0.02f);
        }
    }

    public bool isTouchingLeft
    {
        get
        {
            return MechanicsHelper.isAproximate(transform.position.x, cameraRect.xMin + edgeOffset, 0.02f);
        }
    }
    public bool isTouchingBot
    {
        get
        {
            return MechanicsHelper.isAproximate(transform.position.y, cameraRect.yMin + edgeOffset, 0.02f);
        }
    }
    public bool isTouchingTop
    {
        get
        {
            return MechanicsHelper.isAproximate(transform.position.y, cameraRect.yMax - edgeOffset, 0.02f);
        }
    }
    

    // Use this for initialization
    void Start () {

        startScale = transform.localScale;

        mainCam = Camera.main;

        roomRigid = GameObject.FindGameObjectWithTag("Room").GetComponent<Rigidbody2D>();
   
    }



    // Update is called once per frame
    void Update () {

        // Must run before clampMovement, which reads cameraRect.
        updateValues();

        clampMovement();

        

        if (drawDebugRays)
        {
            drawRays();
        }
    }

    private void FixedUpdate()
    {
        if (MechanicsHelper.isMultiplayer())
        {
            multiplayerBorderCheck();
        }
        
    }

    /// <summary>
    /// Unlike isTouchingTop, this takes a caller-chosen inset in place of edgeOffset and a looser
    /// 0.15 tolerance.
    /// </summary>
    public bool isTouchingTopByValue(float edgeValue = 0.5f)
    {
        return MechanicsHelper.isAproximate(transform.position.y, cameraRect.yMax - edgeValue, 0.15f);
    }

    void clampMovement()
    {
        // Example: with xMin -8, xMax 8 and edgeOffset 0.5, x stays between -7.5 and 7.5. z is
        // left untouched.
        transform.position = new Vector3(
            Mathf.Clamp(transform.position.x, cameraRect.xMin + edgeOffset, cameraRect.xMax - edgeOffset),
            Mathf.Clamp(transform.position.y, cameraRect.yMin + edgeOffset, cameraRect.yMax - edgeOffset),
            transform.position.z);
    }

    void updateValues()
    {
        
        //screen pos -> world pos
        Vector3 worldStart = mainCam.ScreenToWorldPoint(Vector3.zero);
        // Screen (0,0) is the bottom-left corner and (pixelWidth, pixelHeight) is the top-right,
        // so these two points span the visible area.
        Vector3 worldEnd = mainCam.ScreenToWorldPoint(new Vector3(mainCam.pixelWidth, mainCam.pixelHeight));

        cameraRect = new Rect(worldStart.x, worldStart.y, worldEnd.x - worldStart.x, worldEnd.y - worldStart.y);
        
    }

    void multiplayerBorderCheck()
    {
        if (isTouchingBot)
        {
            var hit2d = Physics2D.Raycast(transform.position, Vector2.up, mpRayTopCheck);

            if (drawDebugRays)
            {
                Debug.DrawRay(transform.position, Vector2.up * mpRayTopCheck, Color.yellow);
            }

            // A room at rest touching the player from above does not trigger a respawn; only a
            // room with nonzero velocity does.
            if (!triggered && hit2d.collider != null && hit2d.collider.tag == "Room")
            {
                if (roomRigid.velocity != Vector2.zero)
                {
                    triggered = true;


                    StartCoroutine(respawnPlayer());

                }

            }
        }
    }



    IEnumerator respawnPlayer() {

        // Shrinks to zero before moving, so the jump to the new spot happens while the object is
        // invisible.
        yield return new WaitForObjectToResize(transform, 0, resizeSpeedOnBlock);

        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        // Every other player overwrites the target in turn, so with three or more players the last
        // one found wins. With no other player the position stays as it is.
        foreach (var p in players)
        {
            //dirty af cod
            if(p != this.gameObject)
            {
                this.transform.position = p.GetComponent<GameObjectCameraClamp>().posToRespawn();
            }
        }

        // Grows back using only startScale.x as the target value.
        yield return new WaitForObjectToResize(transform, startScale.x, resizeSpeedOnBlock);
        // Cleared only after regrowing, so the border check cannot start a new respawn during
        // either resize.
        triggered = false;

       
    }

    /// <summary>
    /// Returns a random spot respawnDistance away in a direction the raycast found clear, or this
    /// object's own position when none is.
    /// </summary>
    public Vector3 posToRespawn()
    {
        List<Vector3> posList = new List<Vector3>();
        // The rays start inside this object's own collider, so colliders holding the start point
        // are left out while they are cast.
        bool queriesStartInColliders = Physics2D.queriesStartInColliders;
        Physics2D.queriesStartInColliders = false;

        foreach (var ray in raysToCheck)
        {
            var hit2d = Physics2D.Raycast(transform.position, ray, respawnDistance);

            if (hit2d == false)
            {
                posList.Add(transform.position + ray * respawnDistance);
            }
        }
        Physics2D.queriesStartInColliders = queriesStartInColliders;

        // If all eight rays hit something, the respawn takes this object's own position.
        if (posList.Count == 0)
        {
            // This fallback places the respawning player on top of this one.
            return transform.position;
        }
        return posList[Random.Range(0, posList.Count)]; 
    }


    void drawRays()
    {
        foreach (var ray in raysToCheck)
        {            
            Debug.DrawRay(transform.position, ray * respawnDistance, Color.yellow);
        }

    }
}
