using UnityEngine;

/// <summary>
/// Class for rotating the object
/// </summary>
public class RotateObject : MonoBehaviour {

    public float rotationSpeed;

    public bool useRigidbody;

    private Rigidbody2D rigid;

	// Use this for initialization
	void Start () {
        rigid = GetComponent<Rigidbody2D>();
        if(useRigidbody && rigid == null)
        {
            Debug.LogError("Rigidbody2D component required for rotating with rigidbody.");
        }
    }
	
	// Update is called once per frame
	void Update () {

        // Rotates with the Rigidbody2D when one is used; if it is missing, nothing rotates.
        if(useRigidbody && rigid != null)
        {
            // MoveRotation is called from Update, so the step follows the frame's deltaTime.
            rigid.MoveRotation(rigid.rotation + rotationSpeed * Time.deltaTime);
        }
        else if(!useRigidbody)
        {
            transform.Rotate(0f, 0f, rotationSpeed * Time.deltaTime);

        }
    }
}
