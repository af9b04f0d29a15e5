using UnityEngine;

/// <summary>
/// Has no behaviour; it exists only as a component on the object.
/// </summary>
public class BottomCameraDestroyRoom : MonoBehaviour {

    

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        
    }
}
