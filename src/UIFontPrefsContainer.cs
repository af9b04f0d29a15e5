/*
 * Holds font colors and fonts for normal, highlighted and disabled UI states.
 */
using UnityEngine;

public class UIFontPrefsContainer : MonoBehaviour
{
	public Color32 normalFontColor;
	public Color32 disabledFontColor;
	public Color32 highlightedFontColor;

	public Font normalStateFont;
	public Font highlightedStateFont;
	public Font disabledStateFont;

	[ContextMenu ("set default colors")]
	void setDefaultColors ()
	{
		normalFontColor = new Color32 (139, 72, 0, 255);
		// Same color as normal, at about a quarter opacity.
		disabledFontColor = new Color32 (139, 72, 0, 64);
		highlightedFontColor = new Color32 (200, 33, 0, 255);
	}
}
