using UnityEngine;


/// <summary>
/// Destroys the object when it hits a LevelBlock, but only after something sets dropped to true.
/// </summary>
public class DestroyAfterDrop : MonoBehaviour {


	// Use this for initialization
	void Start () {
	}

    #region Properties
    public bool dropped{ get; set; }
    #endregion
    // Update is called once per frame
    void Update () {

	}

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "LevelBlock" && dropped)
        {
            destroyObject();
        }
    }

    private void destroyObject()
    {
        Destroy(gameObject);
    }

}
