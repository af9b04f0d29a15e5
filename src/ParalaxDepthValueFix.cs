using UnityEngine;

public class ParalaxDepthValueFix : MonoBehaviour {

    public float valueToFix;

    public bool forceInUpdate;

    private Camera cam;
	// Use this for initialization
	void Start () {
        cam = GetComponent<Camera>();
        cam.depth = valueToFix;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Reapplies the depth every frame when set, overriding any other script that changes it.
        if(forceInUpdate)
        {
            cam.depth = valueToFix;
        }
	}
}
