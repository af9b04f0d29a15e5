using UnityEngine;

/// <summary>
/// Class for giving the Object a random start movement and rotation
/// </summary>
public class ObjectAddRandomRigidStartMovement : MonoBehaviour {


    public bool rotation;

    public bool movement;



    public float minMovementSpeed;
    public float maxMovementSpeed;

    /// <summary>
    /// The torque ranges keep the minimum negative and the maximum positive, so spin can go either
    /// way.
    /// </summary>
    [Range(-5,-0.5f)]
    public float minTorque;

    [Range(0.5f,5)]
    public float maxTorque;
    

    private Rigidbody2D rigid;

    /// <summary>
    /// Each axis is uniform in -1 to 1, so the length varies from 0 to about 1.41 and scales the
    /// impulse too.
    /// </summary>
    private Vector2 randomDirection
    {
        get
        {
            return new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        }
    }



	// Use this for initialization
	void Start () {

        rigid = GetComponent<Rigidbody2D>();


        if (movement)
        {
            // A single impulse on Start; the Rigidbody2D must be present.
            rigid.AddForce(randomDirection * 
                Random.Range(minMovementSpeed,maxMovementSpeed),
                ForceMode2D.Impulse);
        }

        if(rotation)
        {
            rigid.AddTorque(
                Random.Range(minTorque, maxTorque),
                ForceMode2D.Impulse
                );
        }

    }
	
	// Update is called once per frame
	void FixedUpdate () {
		
	}
}
