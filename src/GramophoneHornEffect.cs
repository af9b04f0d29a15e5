/*
 * Pulses a gramophone horn's scale and runs its note particles according to the saved music and
 * master volumes. Start records the base scale and speed, reads the PlayerPrefs volumes and sets
 * getMusicVolumePref as the in-game menu's close callback, so later changes there take effect.
 * Update moves the scale toward destinationSize, then back to startSize, switching direction when
 * the x scale arrives. A near-silent volume holds the horn at its base scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class GramophoneHornEffect : MonoBehaviour
{
    [Range(1f, 1.9f)]
    public float resizeMagnitude;
    public float resizingSpeed;

    public string musicMixerParamName;
    public string masterMixerParamName;

    public List<ParticleSystem> particleNotes;

    private float musicStoredPref;
    private float masterPref;

    private float startResizingSpeed;

    private IngameMenuController ingameMenu;
    private Vector3 destinationSize;
    private Vector3 startSize;

    private enum State { Grow, Shrink}
    private State state;

    // Start is called before the first frame update
    void Start()
    {
        state = State.Grow;

        ingameMenu = GameObject.FindGameObjectWithTag("IngameMenu").GetComponent<IngameMenuController>();
        // Plain assignment replaces any callback already set on the menu.
        ingameMenu.closeSoundSettingsMenuAction = () => getMusicVolumePref();

        startSize = transform.localScale;
        startResizingSpeed = resizingSpeed;

        getMusicVolumePref();
    }

    // Update is called once per frame
    void Update()
    {
        if(musicStoredPref <= 0.01f || masterPref <= 0.01f)
        {
            transform.localScale = startSize;
            return;
        }

        if (state == State.Grow)
        {
            transform.localScale = Vector3.MoveTowards(transform.localScale, destinationSize, resizingSpeed * Time.deltaTime);
            // Checking x alone works because MoveTowards returns the target exactly once it is
            // within one step.
            if(transform.localScale.x == destinationSize.x)
            {
                state = State.Shrink;
            }
        }
        else
        {
            transform.localScale = Vector3.MoveTowards(transform.localScale, startSize, resizingSpeed * Time.deltaTime);
            if (transform.localScale.x == startSize.x)
            {
                state = State.Grow;
            }
        }
    }

    private void getMusicVolumePref()
    {
        // PlayerPrefs returns 0 for a missing key, which counts as muted here.
        musicStoredPref = PlayerPrefs.GetFloat(musicMixerParamName);
        masterPref = PlayerPrefs.GetFloat(masterMixerParamName);

        // If either volume is below half, both growth and speed are halved; e.g. base scale 1 and
        // resizeMagnitude 1.6 peak at 1 + (1.6 - 1) / 2 = 1.3 instead of 1.6.
        if(musicStoredPref < 0.5f || masterPref < 0.5f)
        {
            destinationSize = startSize + ((startSize * resizeMagnitude) - startSize) / 2f;
            resizingSpeed = startResizingSpeed / 2f;
        }
        else
        {
            destinationSize = startSize * resizeMagnitude;
            resizingSpeed = startResizingSpeed;
        }

        handleNotes();
    }

    private void handleNotes()
    {
        // Notes stop when music is at or below 0.01 or master at or below 0.1, a wider master
        // cut-off than the 0.01 that freezes the scale in Update.
        if(musicStoredPref <= 0.01f || masterPref <= 0.1f)
        {
            foreach(ParticleSystem ps in particleNotes) ps.Stop();
            return;
        }
        foreach (ParticleSystem ps in particleNotes) ps.Play();
    }
}
