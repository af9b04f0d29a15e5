/*
 * Fades the camera profile's vignette intensity to zero or back up to its starting value once
 * triggered. In single player, a Room collider entering the 2D trigger starts the fade. In
 * multiplayer, a raycast from the main camera hitting this object's collider starts it, and any
 * raycast hit also invokes vignetteMpAction. Start captures the starting settings, and OnDestroy
 * writes them back to the profile.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class VignetteHandler : MonoBehaviour
{
    public bool multiplayer;
    public bool startInside;
    public System.Action vignetteMpAction;

    private Camera mainCam;

    private Collider thisColl;

    public enum Type
    {
        FadeIn,
        FadeOut
    }
    public Type type;
    public float fadeSpeed;
    
    private PostProcessingBehaviour behaviour;
    private VignetteModel vignette;

    private VignetteModel.Settings vignetteStartSettings;
    private bool triggered;

    void Start()
    {
        mainCam = Camera.main;
        thisColl = GetComponent<Collider>();
        behaviour = mainCam.GetComponent<PostProcessingBehaviour>();
        vignette = behaviour.profile.vignette;
        vignetteStartSettings = vignette.settings;

        if (!startInside)
        {
            // FadeIn vignettes begin at zero so the fade can rise to the saved intensity; the call
            // runs 0.1 seconds after Start.
            Invoke("setZeroIntensity", 0.1f);
        }
    }

    void FixedUpdate()
    {
        if (!multiplayer)
        {
            return;
        }

        // While a fade runs, raycasting pauses until Update clears triggered.
        if (triggered)
        {
            return;
        }

        RaycastHit hit;
        // Casts at most 20 units along the camera's forward axis.
        if (Physics.Raycast(mainCam.transform.position, mainCam.transform.forward,
            out hit, 20f))
        {
            if (hit.collider == thisColl)
            {
                triggered = true;
            }

            if (vignetteMpAction != null)
            {
                vignetteMpAction();
            }
        }
    }

    void Update()
    {
        if (triggered)
        {
            var t = vignette.Intensity;

            switch (type)
            {
                case Type.FadeIn:
                    t += fadeSpeed * Time.deltaTime;
                    // Example: with a start intensity of 0.5 and fadeSpeed 0.25, rising from 0
                    // takes 2 seconds; it then clamps at 0.5 and clears triggered, so Update stops
                    // changing it.
                    if (t >= vignetteStartSettings.intensity)
                    {
                        t = vignetteStartSettings.intensity;
                        triggered = false;
                    }

                    break;
                case Type.FadeOut:
                    // Fading out clamps at zero the same way and then clears triggered.
                    t -= fadeSpeed * Time.deltaTime;
                    if (t <= 0f)
                    {
                        t = 0f;
                        triggered = false;
                    }

                    break;
            }

            vignette.setIntensity(t);
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (multiplayer)
        {
            return;
        }

        if (coll.tag == "Room" && !triggered)
        {
            triggered = true;
        }
    }

    private void OnDestroy()
    {
        // Restores the intensity and other settings captured in Start, undoing any fade.
        vignette.setSettings(vignetteStartSettings);
    }

    void setZeroIntensity()
    {
        if (type == Type.FadeIn)
        {
            vignette.setIntensity(0f);
        }
    }
}
