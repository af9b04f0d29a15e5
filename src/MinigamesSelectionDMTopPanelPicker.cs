/*
 * Each frame it treats the shared highlightedLevelId plus one as a world id. If any level in that
 * world is opened, the back image shows worldSprites at index highlightedLevelId, when that index
 * exists, and the front shows the unlocked panel. Otherwise the front shows the locked panel and
 * the back keeps its sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MinigamesSelectionDMTopPanelPicker : MonoBehaviour {

    public Sprite lockedPanelSprite;
    public Sprite unlockedPanelSprite;

    [Tooltip("POZOR!! ID V LISTU ODPOVIDA ID SVETA")]
    public List<Sprite> worldSprites;
    public Image frontTopImage;
    public Image backTopImage;

	void Start () {
		
	}

    void Update()
    {
        int worldToCheck = MinigamesLevelSelectionHandler.highlightedLevelId + 1;

        if (SaveControllerSingleton.Instance.isAnyLevelInWorldOpened(worldToCheck))
        {
            for (int i = 0; i < worldSprites.Count; i++)
            {
                if(i == (worldToCheck-1))
                {
                    backTopImage.sprite = worldSprites[i];
                    break;
                }
            }

            frontTopImage.sprite = unlockedPanelSprite;
        }
        else
        {
            frontTopImage.sprite = lockedPanelSprite;
        }
    }
}
