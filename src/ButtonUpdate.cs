/*
 * Restyles a button's child text in one of three looks, disabled, selected or normal, using fonts
 * and colours from a font container on the root object. Start caches the child outline, gradient
 * and text, then applies the look for the current interactable state. After that the look changes
 * only when Refresh is called, as ButtonsRefocus does when the selection moves.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Button))]
public class ButtonUpdate : MonoBehaviour
{
    private Button button;
    BetterOutline outline;
    GradientColor gradient;
    Text text;

    UIFontPrefsContainer fontContainer;


    void Start()
    {
        button = GetComponent<Button>();
        outline = GetComponentInChildren<BetterOutline>();
        gradient = GetComponentInChildren<GradientColor>();
        text = GetComponentInChildren<Text>();

        fontContainer = transform.root.GetComponent<UIFontPrefsContainer>();
        Refresh();
    }

    /// <summary>
    /// Disabled wins over selected, so a non-interactable button shows the disabled look even if
    /// selected is true. With no container on the root, the call logs an error and leaves the
    /// visuals as they are.
    /// </summary>
    public void Refresh(bool selected = false, bool disabled = false)
    {
        if (fontContainer == null)
        {
            Debug.LogError("Font Color container is not present. Please add UI Font Color Container script to " + transform.root.name + " and setup proper colors");
            return;
        }

        if (disabled || button.interactable == false)
        {
            outline.enabled = false;
            gradient.enabled = false;
            text.font = fontContainer.disabledStateFont;
            text.color = fontContainer.disabledFontColor;
        }
        else if (selected)
        {
            //changed this to reflect new design preferences of publisher

            text.font = fontContainer.highlightedStateFont;
            // The selected look uses the outline instead of the gradient, and the normal look does
            // the reverse.
            outline.enabled = true;
            gradient.enabled = false;
            text.color = fontContainer.highlightedFontColor;
        }
        else
        {
            text.font = fontContainer.normalStateFont;
            outline.enabled = false;
            gradient.enabled = true;
            text.color = fontContainer.normalFontColor;
        }
    }

    void Update()
    {
    }
}
