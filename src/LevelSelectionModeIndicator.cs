/*
 * At Start, shows the singleplayer or coop sprite for the current mode and resizes the image to
 * that sprite's native size; any other mode leaves the image unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionModeIndicator : MonoBehaviour {

	public Sprite spImg;
    public Sprite mpImg; 

	private Image image;

	void Start ()
    {
		image = GetComponent<Image>();

        switch (LevelSelectionSpMpChangeHandler.type)
        {
            case GameModeType.Coop:
                image.sprite = mpImg;
                image.SetNativeSize();
                break;

            case GameModeType.Singleplayer:
                image.sprite = spImg;
                image.SetNativeSize();
                break;
        }	
	}
}
