/*
 * On-screen arrows for the minigames world strip. Selecting one calls moveNext or movePrevious on
 * the MinigamesLevelSelectionHandler of the root's child named Worlds. It then plays the matching
 * screen sound from the root's UISoundsContainer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MinigamesSelectionWorldChangingButtons : MonoBehaviour, ISelectHandler
{
    public enum Type
    {
        PreviousWorld,
        NextWorld
    }

    public Type type;
    MinigamesLevelSelectionHandler levelSelection;
    UISoundsContainer soundContainer;

    // Use this for initialization
    void Start () {
        levelSelection = transform.root.Find("Worlds").GetComponent<MinigamesLevelSelectionHandler>();

        // Without a sound container this logs an error and leaves soundContainer unset.
        if (transform.root.GetComponent<UISoundsContainer>() == null)
        {
            Debug.LogError("UI sound container is not present. Please add UI Sound Container script to " + transform.root.name + " and setup proper sounds");
            return;
        }

        soundContainer = transform.root.GetComponent<UISoundsContainer>();
    }
	
    public void OnSelect(BaseEventData eventData)
    {
        switch(type)
        {
            case Type.NextWorld:
                levelSelection.moveNext();
                // The sound plays whether or not the strip moved, for example at the last world or
                // mid-slide.
                if (soundContainer.nextScreenSound != null && SoundPoolController.instance != null)
                {
                    SoundPoolController.instance.playSound(soundContainer.nextScreenSound); 
                }
                    break;
            case Type.PreviousWorld:
                levelSelection.movePrevious();
                if (soundContainer.prevScreenSound != null && SoundPoolController.instance != null)
                {
                    SoundPoolController.instance.playSound(soundContainer.prevScreenSound);
                }
                break;
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
    }
}
