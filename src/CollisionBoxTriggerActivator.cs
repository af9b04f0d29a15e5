/*
 * Calls activate on every ITriggeredBehaviour in scriptsToActivate the first time a collider
 * tagged Player or Room, or one of additionalTagsToActivate, enters this trigger, then plays
 * activationSound through SoundPoolController. The activated flag makes this one-shot.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollisionBoxTriggerActivator : MonoBehaviour {

    public bool searchInChildren;
    [Tooltip("prohleda objekt a jeho childy pro triggery")]
    public GameObject objectToSearch;

    public List<ITriggeredBehaviour> scriptsToActivate;

    public List<string> additionalTagsToActivate;

    [Range(0, 1)]
    public float activationSoundVolume = 1;
    public AudioClip activationSound;

    private bool activated;
    
	// Use this for initialization
	void Start ()
    {
        activated = false;
        // Found components are appended to the inspector list, so a script listed in both places
        // is activated twice.
        if (searchInChildren)
        {
            scriptsToActivate.AddRange(objectToSearch.GetComponentsInChildren<ITriggeredBehaviour>());
        }
	}

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (activated)
            return;


        if (coll.tag == "Player" || coll.tag == "Room")
        {
            foreach (var script in scriptsToActivate)
            {
                script.activate();
            }
            activated = true;
        }

        // The extra tags are checked even after the first check activated, so a tag such as Player
        // listed here triggers the scripts a second time in this call.
        if(additionalTagsToActivate.Count != 0)
        {
            foreach(var tag in additionalTagsToActivate)
            {
                if (tag == coll.tag)
                {
                    foreach (var script in scriptsToActivate)
                    {
                        script.activate();
                    }
                    activated = true;
                }
            }
        }
        // The sound plays once per call, after all activations.
        if(activated)
        {
            SoundPoolController.instance.playSound(activationSound, activationSoundVolume);
        }
    }
}
