/*
 * Centers a post-processing vignette on a target each frame by converting the target's world
 * position to viewport coordinates. Awake fills in missing references: the main camera, this
 * object's transform, and the profile from the camera's PostProcessingBehaviour. Update does
 * nothing while any of the three is missing.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class VignetteFollow : MonoBehaviour
{
    public PostProcessingProfile profile;
    public Transform follow;
    public Camera cam;

    private VignetteModel.Settings vms;
    
    void Awake()
    {
        if (!cam)
        {
            cam = Camera.main;
        }

        if (!follow)
        {
            follow = gameObject.transform;
        }

        if (!profile)
        {
            if (cam)
            {
                var behavior = cam.GetComponent<PostProcessingBehaviour>();
                if (behavior)
                {
                    profile = behavior.profile;
                }
            }
        }
    }

    void Update()
    {
        if (!follow)
        {
            return;
        }

        if (!profile)
        {
            return;
        }

        if (!cam)
        {
            return;
        }

        // The settings are read, edited and written back through setSettings, so the new center
        // reaches the profile.
        vms = profile.vignette.settings;
        vms.center = cam.WorldToViewportPoint(follow.position);
        

        profile.vignette.setSettings(vms);
    }
}
