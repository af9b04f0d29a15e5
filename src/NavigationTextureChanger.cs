/*
 * Each frame sets every Image found in Start, the object's own and those on active children, to
 * the gamepad or keyboard sprite according to the current input method. Images added or activated
 * later are not included.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NavigationTextureChanger : MonoBehaviour
{

    public Sprite keyboardTexture, gamepadTexture;

    List<Image> images;
	// Use this for initialization
	void Start ()
    {
        images = new List<Image>(GetComponentsInChildren<Image>());
	}
	
	// Update is called once per frame
	void Update ()
    {
	    foreach (Image i in images)
        {
            if (NXInputModule.method == InputMethod.GAMEPAD)
            {
                i.sprite = gamepadTexture;
            }
            else
            {
                i.sprite = keyboardTexture;
            }
        }		
	}
}
