using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Selecting the slider gives the linked text the highlighted style; deselecting gives it the
/// normal style.
/// </summary>
public class TextChangedOnSliderSelected : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    /*
     This script is attached to slider widget. It allows for the text that the slider is associated with to change color and style
     when the slider is selected.
     */
    public GameObject textAffected;

    UIFontPrefsContainer container;
    Text t;

    BetterOutline outline;
    GradientColor gradient;

    // Use this for initialization
    void Start()
    {
        // Needs a UIFontPrefsContainer on the root, and an outline and gradient under
        // textAffected.
        container = transform.root.GetComponent<UIFontPrefsContainer>();
        t = textAffected.GetComponent<Text>();

        outline = textAffected.GetComponentInChildren<BetterOutline>();
        gradient = textAffected.GetComponentInChildren<GradientColor>();
    }

    #region ISelectHandler implementation

    public void OnDeselect(BaseEventData eventData)
    {
        t.font = container.normalStateFont;
        outline.enabled = false;
        gradient.enabled = true;
        t.color = container.normalFontColor;
    }

    public void OnSelect(BaseEventData eventData)
    {
        t.font = container.highlightedStateFont;
        outline.enabled = true;
        gradient.enabled = false;
        t.color = container.highlightedFontColor;
    }
    #endregion
}
