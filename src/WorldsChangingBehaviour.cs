/*
 * Scrolls the story level selection between world panels, the children of this RectTransform, one
 * CanvasScaler reference width per step. Start picks the first world from the save in continue
 * mode, otherwise from LevelSelectionButtonHandler's kept id. It positions the strip there, caps
 * navigation at the latest saved world and selects a starting button. Update handles next and
 * previous presses with one sound per slide. It slides toward the target with input disabled,
 * selecting a button when the slide starts and hiding the other panels on arrival.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldsChangingBehaviour : MonoBehaviour
{
    public enum LevelChangeOrientation
    {
        NextWorld,
        PreviousWorld
    }

    public float changingSpeed;

    public EPlayerButtons nextWorld = EPlayerButtons.NextWorld;
    public EPlayerButtons previousWorld = EPlayerButtons.PrevWorld;

    InputController inputController;
    private RectTransform rectTransform;
    private Vector3 actualRectPos;
    private Vector3 futureRectPos;
    private bool moving;
    /// <summary>
    /// Makes selectButton run once per slide, on its first moving frame; cleared on arrival.
    /// </summary>
    private bool buttonSelect;
    private bool soundTriggered;
    private List<Transform> rectChilds;
    private int maxScreenIndex;
    private int actualScreenIndex;
    private float referenceResolutionSize;
    /// <summary>
    /// Set by moveNext and movePrevious so selectButton knows which button to highlight on the new
    /// panel.
    /// </summary>
    LevelChangeOrientation changeOrientation;
    UISoundsContainer soundContainer;

    void Start ()
    {
        Time.timeScale = 1;
        inputController = GameObject.FindGameObjectWithTag("GameController").GetComponent<InputController>();
        rectTransform = gameObject.GetComponent<RectTransform>();
        soundContainer = transform.root.GetComponent<UISoundsContainer>();
        moving = false;
        buttonSelect = false;
        rectChilds = new List<Transform>();
        referenceResolutionSize = transform.root.GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution.x;

        foreach (Transform child in transform)
        {
            rectChilds.Add(child);
        }

        if(LevelSelectionButtonHandler.highlightType == LevelSelectionButtonHandler.HighlightButtonType.ContinueLevel)
        {
            actualScreenIndex = SaveControllerSingleton.Instance.getLatestWorld();
        }
        else
        {
            actualScreenIndex = LevelSelectionButtonHandler.WorldIdKeeper;
        }

        // Negating the panel's local position centres it. For example, a panel at x=3840 puts the
        // strip at x=-3840.
        rectTransform.localPosition = -rectChilds[actualScreenIndex].localPosition;
        actualRectPos = rectTransform.localPosition;
        // The bound comes from the latest saved world rather than the child count, so panels past
        // it cannot be reached with next.
        maxScreenIndex = SaveControllerSingleton.Instance.getLatestWorld();

        selectButtonOnStart();
    }

    void Update()
    {
        if (inputController.inputScheme.GetButtonDown(nextWorld) && !moving)
        {
            if (!soundTriggered)
            {
                // Mirrors moveNext's bound, so the sound plays only when a move will happen.
                if(actualScreenIndex < maxScreenIndex)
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
                if(actualScreenIndex > 0)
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
            // Disabled on every moving frame so no presses reach the UI until the slide ends.
            inputController.inputScheme.disableInput();

            // The target panel is already active through enableNextWorlds, so its buttons can be
            // selected at the start of the slide.
            if (!buttonSelect)
            {
                selectButton();
                buttonSelect = true;
            }

            rectTransform.localPosition = Vector3.MoveTowards(rectTransform.localPosition, futureRectPos, changingSpeed * Time.deltaTime);

            // Exact x equality is reached because MoveTowards returns the target once it is within
            // one step.
            if (rectTransform.localPosition.x == futureRectPos.x)
            {
                disableUnusedWorlds();
                moving = false;
                buttonSelect = false;
                soundTriggered = false;
                actualRectPos = rectTransform.localPosition;
                inputController.inputScheme.enableInput();
            }
        }
    }

    public void moveNext()
    {
        if (moving) return;
        changeOrientation = LevelChangeOrientation.NextWorld;

        actualScreenIndex += 1;

        // Going past the last reachable world restores the index and leaves moving false, so the
        // strip stays put.
        if (actualScreenIndex > maxScreenIndex)
        {
            actualScreenIndex = maxScreenIndex;
            return;
        }

        enableNextWorlds(actualScreenIndex);
        // For example, resting at -1920 with a 1920-wide reference targets -3840.
        futureRectPos = actualRectPos + new Vector3(-referenceResolutionSize, 0);

        moving = true;
    }

    public void movePrevious()
    {
        if (moving) return;
        changeOrientation = LevelChangeOrientation.PreviousWorld;

        actualScreenIndex -= 1;

        if(actualScreenIndex < 0)
        {
            actualScreenIndex = 0;
            return;
        }

        enableNextWorlds(actualScreenIndex);
        futureRectPos = actualRectPos + new Vector3(referenceResolutionSize, 0);

        moving = true;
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

    /// <summary>
    /// Collects, in hierarchy order, only the buttons on the current panel that carry
    /// LevelSelectionButtonHandler. Moving forward selects the first of them. Moving back on any
    /// world after 0 selects the latest saved level of that world as a 0-based index: a latest
    /// level of 3 selects the third button.
    /// </summary>
    private void selectButton()
    {
        List<UnityEngine.UI.Button> childrensOfCurrentWorld = new List<UnityEngine.UI.Button>();

        foreach (UnityEngine.UI.Button button in rectChilds[actualScreenIndex].GetComponentsInChildren<UnityEngine.UI.Button>())
        {
            if (button.GetComponent<LevelSelectionButtonHandler>() != null)
            {
                childrensOfCurrentWorld.Add(button);
            }
        }

        switch(changeOrientation)
        {
            case LevelChangeOrientation.NextWorld:
                childrensOfCurrentWorld[0].Select();
                break;
            case LevelChangeOrientation.PreviousWorld:
                if(actualScreenIndex <= 0)
                {
                    childrensOfCurrentWorld[0].Select();
                }
                else
                {
                    int levelIndexToSelect = SaveControllerSingleton.Instance.getLatestLevelInWorld(actualScreenIndex) - 1;
                    childrensOfCurrentWorld[levelIndexToSelect].Select();
                }
                break;
        }
    }

    private void selectButtonOnStart()
    {
        List<UnityEngine.UI.Button> childrensOfCurrentWorld = new List<UnityEngine.UI.Button>();

        foreach (UnityEngine.UI.Button button in rectChilds[actualScreenIndex].GetComponentsInChildren<UnityEngine.UI.Button>())
        {
            if (button.GetComponent<LevelSelectionButtonHandler>() != null)
            {
                childrensOfCurrentWorld.Add(button);
            }
        }

        // Level ids are 1-based, so one is subtracted to index the button list: a kept level of 2
        // selects the second button.
        int selectedId;
        int worldToStart;
        if (LevelSelectionButtonHandler.highlightType == LevelSelectionButtonHandler.HighlightButtonType.ContinueLevel)
        {
            worldToStart = SaveControllerSingleton.Instance.getLatestWorld();
            selectedId = SaveControllerSingleton.Instance.getLatestLevelInWorld(worldToStart) - 1;
        }
        else
        {
            worldToStart = LevelSelectionButtonHandler.WorldIdKeeper;
            selectedId = LevelSelectionButtonHandler.LevelIdKeeper - 1;
        }

        // A level id of 0 gives -1, which falls back to the latest level of the current world.
        if (selectedId < 0) selectedId = SaveControllerSingleton.Instance.getLatestLevelInWorld(actualScreenIndex) - 1;

        foreach (Transform child in rectChilds) //disablingUnusedWorlds
        {
            child.gameObject.SetActive(false);
        }
        // The buttons were gathered from actualScreenIndex, which Start set from the same source
        // as worldToStart, so the button selected below sits on the panel activated here.
        rectChilds[worldToStart].gameObject.SetActive(true); //enableCurrentlyNeededLevel

        // An id past the last handler button falls back to the first one.
        if(selectedId > childrensOfCurrentWorld.Count-1)
        {
            childrensOfCurrentWorld[0].Select();
        }
        else
        {
            childrensOfCurrentWorld[selectedId].Select();
        }
    }
}
