using UnityEngine;

/// <summary>
/// Pinba scaler needs reference the main camera by default. This is a bit of a workaround.. did it before, wont change logic :/
/// </summary>
public class UIAssignCameraToCanvas : MonoBehaviour {

    public string UiCameraTag;
    Canvas canvas;

    void OnEnable()
    {


        canvas = GetComponent<Canvas>();

        // An empty tag, no tagged object, or one without a Camera, falls back to the main camera.
        if (UiCameraTag == string.Empty || GameObject.FindGameObjectWithTag(UiCameraTag) == null || GameObject.FindGameObjectWithTag(UiCameraTag).GetComponent<Camera>() == false )
        {
            canvas.worldCamera = Camera.main;
        }
        else
        {
            canvas.worldCamera = GameObject.FindGameObjectWithTag(UiCameraTag).GetComponent<Camera>();
        }
    }

}
