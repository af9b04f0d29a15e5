using UnityEngine;

public class TurnablePhysicsHandler : MonoBehaviour {

    Rigidbody2D rb;

    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody2D>();
        // The body stays static until something knocks it, so loose props do not fall or drift
        // when the scene loads.
        rb.bodyType = RigidbodyType2D.Static;
    }
	
	// Update is called once per frame
	void Update () {
		
	}



    void OnCollisionEnter2D(Collision2D coll)
    {
        // Only Room or Player contacts wake the body; collisions with other props leave it static.
        if (coll.gameObject.tag == "Room" || coll.gameObject.tag == "Player")
        {
            rb.bodyType = RigidbodyType2D.Dynamic;
        }
    }
}
