/*
 * Plays UI sounds from the root object's sound container when a button is selected or submitted.
 * Enabling the object starts a short countdown during which selection sounds are muted, so the
 * automatic selection made as a menu appears stays silent. Update counts it down and then allows
 * them. Subclasses can override the handlers and reuse playSound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonsSoundTrigger : MonoBehaviour, ISelectHandler, ISubmitHandler
{
    private bool allowed;
    protected AudioClip selectSound, enterSound, backSound;

    UISoundsContainer soundContainer;


    /// <summary>
    /// Remaining mute time, reset to enableTime in OnEnable. Update subtracts Time.fixedDeltaTime
    /// once per frame, so with a fixed step of 0.02 it reaches exactly 0 after one frame and drops
    /// below 0 on the second, when selection sounds turn on.
    /// </summary>
    float t;
    float enableTime = 0.02f;
    public bool multipleTriggerBug;
    bool bugPlayed = false;

    public SoundOnSelect playOnSelect;

    public enum SoundOnSelect
    {
        Select,
        Back,
        None
    }

     

    // Use this for initialization
    public virtual void Start()
    {
        if (transform.root.GetComponent<UISoundsContainer>() == null)
        {
            Debug.LogError("UI sound container is not present. Please add UI Sound Container script to " + transform.root.name + " and setup proper sounds");
            // Returning early leaves all three clips null, and playSound skips null clips, so the
            // button stays silent.
            return;
        }

        soundContainer = transform.root.GetComponent<UISoundsContainer>();
        selectSound = soundContainer.clickButtonSound;
        enterSound = soundContainer.selectButtonSound;
        backSound = soundContainer.backSound;

    }

    public virtual void Update()
    {
        t -= Time.fixedDeltaTime;
        if (t < 0)
        {
            allowed = true;
        }
    }

    private void OnEnable()
    {
        t = enableTime;
        allowed = false;
    }

    public virtual void OnSelect(BaseEventData eventData)
    {
        if (!allowed)
            return;

        playSound(selectSound);
    }

    public virtual void OnSubmit(BaseEventData eventData)
    {
        // Once multipleTriggerBug has set bugPlayed, nothing in this class clears it, so only the
        // first submit on this component makes a sound.
        if (bugPlayed)
            return;

        switch (playOnSelect)
        {
            case SoundOnSelect.Back:
                playSound(backSound);
                break;
            case SoundOnSelect.Select:
                playSound(enterSound);
                break;
            case SoundOnSelect.None:
                break;
        }

        if (multipleTriggerBug && !bugPlayed)
        {
            bugPlayed = true;
        }
    }


    /// <summary>
    /// do a sound on select class to avoid repeating
    /// </summary>
    protected void playSound(AudioClip sound)
    {
        if (sound != null && SoundPoolController.instance != null)
        {
            SoundPoolController.instance.playSound(sound);
        }
    }
}
