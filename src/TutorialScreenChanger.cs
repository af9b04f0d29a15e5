/*
 * Pages through tutorial screens laid out as children of this RectTransform by sliding the
 * container one canvas reference width left or right. Update reads the next and previous buttons
 * or a held axis, plays a page sound once per move, and calls moveNext or movePrevious. Those
 * methods pick the target position and set moving. The slide then runs in Update with input
 * disabled until it lands, after which only the current page stays active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialScreenChanger : MonoBehaviour {

    public enum LevelChangeOrientation
    {
        NextWorld,
        PreviousWorld
    }

    public float changingSpeed;
    public EPlayerButtons nextWorldButtons = EPlayerButtons.NextWorld;
    public EPlayerButtons previousWorldButtons = EPlayerButtons.PrevWorld;
    InputController inputController;
    RectTransform rectTransform;
    List<Transform> rectChilds;

    Vector3 actualRectPos, futureRectPos;
    /// <summary>
    /// True from the moment a target is chosen until the container reaches it; both move methods
    /// ignore calls while it is set.
    /// </summary>
    bool moving;
    /// <summary>
    /// Stops a held axis from replaying the page sound every frame; cleared when the slide
    /// finishes.
    /// </summary>
    bool soundTriggered;

    int maxScreenIndex, actualScreenIndex;
    float referenceResolutionSize;
    UISoundsContainer soundContainer;
    // Use this for initialization
    void Start ()
    {
        actualScreenIndex = 0;
        // The slide uses Time.deltaTime, which is scaled, so a timeScale of 0 left over from a
        // paused game would freeze it.
        Time.timeScale = 1;
        inputController = GameObject.FindGameObjectWithTag("GameController").GetComponent<InputController>();
        rectTransform = GetComponent<RectTransform>();
        soundContainer = transform.root.GetComponent<UISoundsContainer>();
        moving = false;
        rectChilds = new List<Transform>();
        referenceResolutionSize = transform.root.GetComponent<CanvasScaler>().referenceResolution.x;

        foreach (Transform child in this.transform)
        {
            rectChilds.Add(child);
        }

        //setup tutorial base on child number
        rectTransform.localPosition = -rectChilds[actualScreenIndex].localPosition;
        // Base position from which each move adds or subtracts one reference width.
        actualRectPos = rectTransform.localPosition;
        
        maxScreenIndex = rectChilds.Count - 1;

    }
	
	// Update is called once per frame
	void Update ()
    {
        // Because && binds tighter than ||, !moving applies only to the axis test. A button press
        // during a slide still reaches moveNext, which returns at once.
        if (inputController.inputScheme.GetButtonDown(nextWorldButtons) || (inputController.inputScheme.isAxisHold(EPlayerButtons.Right)) && !moving)
        {
            // The index check keeps the sound from playing on the last page, where moveNext does
            // not move.
            if (!soundTriggered&& actualScreenIndex< maxScreenIndex)
            {
                if (soundContainer.nextScreenSound != null && SoundPoolController.instance != null)
                {
                    SoundPoolController.instance.playSound(soundContainer.nextScreenSound);
                }
                soundTriggered = true;
            }

            moveNext();
        }

        if (inputController.inputScheme.GetButtonDown(previousWorldButtons) || (inputController.inputScheme.isAxisHold(EPlayerButtons.Left)))
        {
            if (!moving)
            {
                if (!soundTriggered && actualScreenIndex > 0)
                {
                    if (soundContainer.prevScreenSound != null && SoundPoolController.instance != null)
                    {
                        SoundPoolController.instance.playSound(soundContainer.prevScreenSound);
                    }
                    soundTriggered = true;
                }
                movePrevious();
            }
        }

        if(moving)
        {
            inputController.inputScheme.disableInput();
            // MoveTowards never overshoots and returns the target exactly once it is within range,
            // so the equality test below is eventually met.
            rectTransform.localPosition = Vector3.MoveTowards(rectTransform.localPosition, futureRectPos, changingSpeed * Time.deltaTime);

            if (rectTransform.localPosition.x == futureRectPos.x)
            {
                // Every page except the destination is deactivated only after the slide ends, so
                // both pages stay visible during the move.
                disableUnusedWorlds();
                moving = false;
                soundTriggered = false;
                actualRectPos = rectTransform.localPosition;
                inputController.inputScheme.enableInput();
            }
        }
	}

    void disableUnusedWorlds()
    {
        foreach (Transform child in rectChilds)
        {
            child.gameObject.SetActive(false);
        }

        rectChilds[actualScreenIndex].gameObject.SetActive(true);
    }

    public void moveNext()
    {
        if (moving)
            return;

        // Increments first and undoes it on the last page: at index == maxScreenIndex the index is
        // clamped back and no move starts.
        actualScreenIndex++;
        if (actualScreenIndex > maxScreenIndex)
        {
            actualScreenIndex = maxScreenIndex;
            return;
        }

        enableNextWorlds(actualScreenIndex);
        // Example: with a reference width of 1920 and the container at x 0, the target becomes x
        // -1920, which brings the next page into view.
        futureRectPos = actualRectPos + new Vector3(-referenceResolutionSize, 0);
        moving = true;

    }

    public void movePrevious()
    {
        if (moving)
            return;

        actualScreenIndex--;
        if (actualScreenIndex < 0)
        {
            actualScreenIndex = 0;
            return;
        }

        enableNextWorlds(actualScreenIndex);
        // Opposite direction: from x -1920 the target is x 0.
        futureRectPos = actualRectPos + new Vector3(referenceResolutionSize, 0);
        moving = true;

    }
    
    /// <summary>
    /// Activates the destination page before the slide so it is visible as it comes in.
    /// </summary>
    void enableNextWorlds(int worldIndex)
    {
        rectChilds[worldIndex].gameObject.SetActive(true);
    }
}
