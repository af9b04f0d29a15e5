/*
 * Shows the description for the highlighted minigame button in a Text. Start subscribes changeText
 * to changedWorldAction on each sibling handler matching gameMode. It also caches six localized
 * descriptions and the locked message, then shows the first description. On each selection,
 * changeText shows the cached description at highlightedLevelId, or the locked message for a
 * locked button, optionally followed by the unlock condition.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MinigamesSelectionLevelDescriptionText : MonoBehaviour
{
    Text textToDisplay;

    public GameModeType gameMode;
    public bool appendPointsOnLockedText;

    public int L1TextId;
    public int L2TextId;
    public int L3TextId;
    public int L4TextId;
    public int L5TextId;
    public int L6TextId;

    public int lockedTextId;

    private List<SelectionScreenButtonBase> buttonsBase;

    private List<string> cachedText;
    private string cachedLockedText;

    private void Start()
    {
        cachedText = new List<string>();
        buttonsBase = new List<SelectionScreenButtonBase>();

        // Each sibling carrying a SelectionScreenButtonBase is expected to be the handler type of
        // the chosen mode, since that specific component is the one added and subscribed.
        foreach (Transform child in transform.parent)
        {
            if (gameMode == GameModeType.Laboratory)
            {
                if (child.GetComponent<SelectionScreenButtonBase>() != null)
                {
                    buttonsBase.Add(child.GetComponent<MinigamesSelectionLaboratoryButtonHandler>());
                }
            }
            else
            {
                if (child.GetComponent<SelectionScreenButtonBase>() != null)
                {
                    buttonsBase.Add(child.GetComponent<MinigamesSelectionCompetetivesButtonHandler>());
                }
            }
        }


        foreach (SelectionScreenButtonBase btn in buttonsBase)
        {
            btn.changedWorldAction += changeText;
        }

        // cachedText[i] holds the text for L(i+1)TextId, so cachedText[l] in changeText matches
        // the button whose LevelId is l, for 0 to 5.
        for (int i = 0; i < 6; i++)
        {
            switch(i)
            {
                case 0:
                    cachedText.Add(TextLanguageSelector.getTextFromLanguageFile(L1TextId, ""));
                    break;
                    case 1:
                    cachedText.Add(TextLanguageSelector.getTextFromLanguageFile(L2TextId, ""));
                    break;
                case 2:
                    cachedText.Add(TextLanguageSelector.getTextFromLanguageFile(L3TextId, ""));
                    break;
                case 3:
                    cachedText.Add(TextLanguageSelector.getTextFromLanguageFile(L4TextId, ""));
                    break;
                case 4:
                    cachedText.Add(TextLanguageSelector.getTextFromLanguageFile(L5TextId, ""));
                    break;
                case 5:
                    cachedText.Add(TextLanguageSelector.getTextFromLanguageFile(L6TextId, ""));
                    break;
            }
        }

        cachedLockedText = TextLanguageSelector.getTextFromLanguageFile(lockedTextId, "");
        TextLanguageSelector.getTextFromLanguageFile(ref textToDisplay, L1TextId);
    }

    private void OnEnable()
    {
        // OnEnable runs before Start, so Start can already write the first description into this
        // Text.
        textToDisplay = GetComponent<Text>();
    }

    private void changeText(bool unlocked, int conditionToUnlock)
    {
        int l = MinigamesLevelSelectionHandler.highlightedLevelId;

        if(!unlocked)
        {
            if(appendPointsOnLockedText)
            {
                // For example, a locked laboratory button needing 40 points shows the locked text,
                // a space, 40 and a full stop. For competitive buttons the number is the world id.
                textToDisplay.text = cachedLockedText + " " + conditionToUnlock + ".";
            }
            else
            {
                textToDisplay.text = cachedLockedText;
            }
        }
        else
        {
            textToDisplay.text = cachedText[l];
        }
        
    }
}
