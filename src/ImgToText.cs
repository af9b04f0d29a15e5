/*
 * Keeps an image beside its parent text. Each frame the image is shown only while the text is
 * enabled. It is placed at x = -(text preferred width + image width)/2, plus the spacing offset
 * when present, so widths 200 and 40 give -120.
 */
using UnityEngine;

public class ImgToText : MonoBehaviour 
{
	UnityEngine.UI.Text text;
	UnityEngine.UI.Image image;
	CharacterSpacing cs;
	RectTransform rt;
	void Start () 
	{
		text  = GetComponentInParent <UnityEngine.UI.Text>();
		cs = GetComponentInParent<CharacterSpacing> ();
		image = GetComponent<UnityEngine.UI.Image>();
		rt = GetComponent<RectTransform>();
	}
	
	void LateUpdate () 
	{
		if (!text)
						return;
		if (!image)
						return;

		image.enabled = text.enabled;
		if (cs) {
				gameObject.transform.localPosition = new Vector3 (-(text.preferredWidth  + rt.rect.width)/2 +cs.finalAlignmentOffset , 0, 0);
		} 
		else
				gameObject.transform.localPosition = new Vector3 (-(text.preferredWidth  + rt.rect.width)/2 , 0, 0);
	}
}
