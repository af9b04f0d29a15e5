using UnityEngine;

public class AdjustCameraSizeToParentCameraSize : MonoBehaviour {

    private Camera parentCam;

    private Camera thisCam;
	// Use this for initialization
	void Start () {

        parentCam = transform.root.GetComponent<Camera>();
        thisCam = GetComponent<Camera>();



	}
	
	// Update is called once per frame
	void LateUpdate () {
        thisCam.orthographicSize = parentCam.orthographicSize;

    }
}
