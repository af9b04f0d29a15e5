/*
 * Handles the previous and next world arrows. Selecting one moves the world view through
 * WorldsChangingBehaviour and plays a screen-change sound when both the clip and the sound pool
 * exist. At Start a next arrow is disabled and given the greyed sprite unless progress allows it,
 * except in demo mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelSelectionNextWorldButton : SelectionScreenButtonBase, ISelectHandler {

	public enum Type
	{
		PreviousWorld,
		NextWorld
	}


	public Type type;

	public bool tutorialLevel;

	public Sprite disabletButtonTexture;

    public bool demoMode;

	private WorldsChangingBehaviour worldChange;

	private Button thisButton;
	private Image thisButtonImage;

    private UISoundsContainer soundContainer;

	void Start ()
	{
		thisButton = GetComponent<Button>();
		thisButtonImage = GetComponent<Image>();

		// Needs a child named "Worlds" under the hierarchy root and a UISoundsContainer on the
		// root.
		worldChange = transform.root.Find("Worlds").GetComponent<WorldsChangingBehaviour>();

        soundContainer = transform.root.GetComponent<UISoundsContainer>();


        if (type == Type.PreviousWorld) return; // we don't need to make special a enable check for prev world button


        if (demoMode) return;

		// The tutorial arrow unlocks once world 0, level 1 is completed; any other arrow needs the
		// last level of this button's world finished.
		if (tutorialLevel && !SaveControllerSingleton.Instance.isLevelCompleted(0, 1)) 
        {	
			thisButton.interactable = false;
			thisButtonImage.sprite = disabletButtonTexture;
		}
		else if (!tutorialLevel && !SaveControllerSingleton.Instance.isLastLevelInWorldFinished(WorldId, true))
        {
			thisButton.interactable = false;
			thisButtonImage.sprite = disabletButtonTexture;
		}

	}

	/// <summary>
	/// Because the class lists ISelectHandler again, the event system calls this method instead of
	/// the base one, so the base highlight flag and pulse animation are not set on selection.
	/// </summary>
	public new void OnSelect(BaseEventData eventData)
	{
		switch (type) 
		{
			case Type.NextWorld:
				worldChange.moveNext ();
                if (soundContainer.nextScreenSound != null && SoundPoolController.instance != null)
                    SoundPoolController.instance.playSound(soundContainer.nextScreenSound, false);
                break;

			case Type.PreviousWorld:
				worldChange.movePrevious ();

                if (soundContainer.prevScreenSound != null && SoundPoolController.instance != null)
                    SoundPoolController.instance.playSound(soundContainer.prevScreenSound, false);
                break;
		}
	}
}
