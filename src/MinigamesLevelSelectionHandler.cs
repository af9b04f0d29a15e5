/*
 * Scrolls the minigames selection between world panels, which are the children of this
 * RectTransform, by one CanvasScaler reference width per step. Start centres the panel at the
 * static highlightedWorldId and selects its button at highlightedLevelId. Next and previous
 * presses, or calls from the on-screen arrows, set a target one width away. Update then slides
 * toward it with input disabled. On arrival it hides the other panels, reselects a button and
 * re-enables input.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class MinigamesLevelSelectionHandler : MonoBehaviour {

    public float changingSpeed;
    /// <summary>
    /// Static, so the values outlive this component: the main menu resets both to 0, and the
    /// selection buttons write highlightedLevelId when selected.
    /// </summary>
    public static int highlightedWorldId;
    public static int highlightedLevelId;

    public EPlayerButtons nextWorld = EPlayerButtons.NextWorld;
    public EPlayerButtons previousWorld = EPlayerButtons.PrevWorld;

    InputController inputController;
    UISoundsContainer soundContainer;
    private RectTransform rectTransform;
    private Vector3 actualRectPos;
    private Vector3 futureRectPos;
    private bool moving;
    private List<Transform> rectChilds;
    private int maxScreenIndex;
    private int actualScreenIndex;
    private float referenceResolutionSize;

    /// <summary>
    /// Set when a change sound plays and cleared on arrival, so at most one sound plays per slide.
    /// </summary>
    private bool soundTriggered;

    void Start()
    {
        Time.timeScale = 1;
        inputController = GameObject.FindGameObjectWithTag("GameController").GetComponent<InputController>();
        rectTransform = gameObject.GetComponent<RectTransform>();
        soundContainer = transform.root.GetComponent<UISoundsContainer>();
        moving = false;
        soundTriggered = false;
        rectChilds = new List<Transform>();

        foreach (Transform child in transform)
        {
            rectChilds.Add(child);
        }

        referenceResolutionSize = transform.root.GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution.x;
        actualScreenIndex = highlightedWorldId;
        maxScreenIndex = rectChilds.Count - 1;

        // Negating the chosen child's local position brings that child to the origin. For example,
        // a child at x=1920 shifts the strip to x=-1920.
        rectTransform.localPosition = -rectChilds[actualScreenIndex].localPosition;
        actualRectPos = rectTransform.localPosition;

        disableUnusedWorlds();
        selectButton();
    }

    void Update()
    {
        if (inputController.inputScheme.GetButtonDown(nextWorld) && !moving)
        {
            if (!soundTriggered)
            {
                // Mirrors moveNext's bound, so no sound plays when already on the last panel.
                if (actualScreenIndex < maxScreenIndex)
                {
                    if (soundContainer.nextScreenSound != null && SoundPoolController.instance != null)
                    {
                        SoundPoolController.instance.playSound(soundContainer.nextScreenSound);
                    }
                    soundTriggered = true;
                }
            }
            moveNext();
        }
        if (inputController.inputScheme.GetButtonDown(previousWorld) && !moving)
        {
            if (!soundTriggered)
            {
                if (actualScreenIndex > 0)
                {
                    if (soundContainer.prevScreenSound != null && SoundPoolController.instance != null)
                    {
                        SoundPoolController.instance.playSound(soundContainer.prevScreenSound);
                    }
                    soundTriggered = true;
                }
            }
            movePrevious();
        }

        if (moving)
        {
            inputController.inputScheme.disableInput();
            rectTransform.localPosition = Vector3.MoveTowards(rectTransform.localPosition, futureRectPos, changingSpeed * Time.deltaTime);

            // Only x is compared. MoveTowards returns the target itself once it is within one
            // step, so exact equality is reached.
            if (rectTransform.localPosition.x == futureRectPos.x)
            {
                disableUnusedWorlds();
                moving = false;
                soundTriggered = false;
                actualRectPos = rectTransform.localPosition;
                selectButton();
                inputController.inputScheme.enableInput();
            }
        }
    }

    private void disableUnusedWorlds()
    {
        foreach (Transform child in rectChilds)
        {
            child.gameObject.SetActive(false);
        }

        rectChilds[actualScreenIndex].gameObject.SetActive(true);
    }

    private void enableNextWorlds(int worldIndex)
    {
        rectChilds[worldIndex].gameObject.SetActive(true);
    }

    private void selectButton()
    {
        // The panel must hold more than highlightedLevelId buttons, or the array index is out of
        // range.
        rectChilds[actualScreenIndex].GetComponentsInChildren<Button>()[highlightedLevelId].Select();
    }

    public void moveNext()
    {
        if (moving) return;

        actualScreenIndex += 1;

        if (actualScreenIndex > maxScreenIndex)
        {
            actualScreenIndex = maxScreenIndex;
            return;
        }

        // A forward move starts on the new panel's first button.
        highlightedLevelId = 0;
        enableNextWorlds(actualScreenIndex);
        // For example, resting at 0 with a 1920-wide reference targets -1920.
        futureRectPos = actualRectPos + new Vector3(-referenceResolutionSize, 0);

        moving = true;

        highlightedWorldId = actualScreenIndex;
    }

    public void movePrevious()
    {
        if (moving) return;

        actualScreenIndex -= 1;

        if (actualScreenIndex < 0)
        {
            actualScreenIndex = 0;
            return;
        }

        // A backward move highlights button index 5 on the panel entered.
        highlightedLevelId = 5;
        enableNextWorlds(actualScreenIndex);
        futureRectPos = actualRectPos + new Vector3(referenceResolutionSize, 0);

        moving = true;

        highlightedWorldId = actualScreenIndex;
    }
}
