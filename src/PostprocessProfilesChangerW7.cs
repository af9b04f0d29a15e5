/*
 * Switches post-processing once, when a Room collider enters its trigger or, in multiplayer, when
 * the VignetteHandler on the same object invokes its callback. The switch turns off
 * post-processing on cam03 and gives cam05 the day profile.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class PostprocessProfilesChangerW7 : MonoBehaviour
{
    public Camera cam03;
    public Camera cam05;
    public PostProcessingProfile profile05day;
    public bool multiplayer;

    private bool triggered;
    
    // Use this for initialization
    void Start()
    {
        if (multiplayer)
        {
            // Assignment replaces any delegate already set, so in multiplayer this handler's
            // raycast drives the transition.
            GetComponent<VignetteHandler>().vignetteMpAction = triggerTransition;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (triggered)
        {
            return;
        }
        
        if (coll.tag == "Room")
        {
            triggerTransition();
        }
    }

    private void triggerTransition()
    {
        triggered = true;
        cam03.GetComponent<PostProcessingBehaviour>().enabled = false;
        cam05.GetComponent<PostProcessingBehaviour>().profile = profile05day;
    }
}
