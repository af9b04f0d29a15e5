/*
 * Each LateUpdate places this image to the right of the text found under its parent. The offset
 * from the text's center is half the text's preferred width, plus half the sprite texture's width,
 * plus 20 units.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionPointImgAdjuster : MonoBehaviour {

    RectTransform rectT;
    Text textToAdjust;
    Image img;

	// Use this for initialization
	void Start () {
        textToAdjust = transform.parent.GetComponentInChildren<Text>();
        img = GetComponent<Image>();
        rectT = GetComponent<RectTransform>();
    }
	
	void LateUpdate () {
        rectT.localPosition = new Vector3(textToAdjust.rectTransform.localPosition.x + textToAdjust.preferredWidth / 2f + img.sprite.texture.width / 2 + 20, rectT.localPosition.y);
	}
}
