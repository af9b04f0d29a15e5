/*
 * Colors and labels a Text by how intact one furniture type is, each time the object is enabled.
 * OnEnable finds the first furniture of the configured type in the room, scales its integrity by
 * the level's overall percentage damage and sorts the product into four bands, each with its own
 * color and localized text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFurnitureDamageDisplayText : MonoBehaviour
{
    public int lowDamageTreshold = 80;
    public int mediumDamageTreshold = 40;
    public int highDamageTreshold = 10;

    public FurnitureType furnitureType;

    public int lowDamageTextId, mediumDamageTextId, highDamageTextId, destroyedTextId;

    public Color32 lowDamageColor, mediumDamageColor, highDamageColor, destroyedColor;

    private Text results;

    private FurnitureProperties furnitureHealth;
    private LevelDamageLimitController dmgController;
    private CanvasLanguageController languageController;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        languageController = GameObject.FindGameObjectWithTag(Tags.GAME_CONTROLLER_TAG).GetComponent<CanvasLanguageController>();
        dmgController = GameObject.FindGameObjectWithTag(Tags.GAME_CONTROLLER_TAG).GetComponent<LevelDamageLimitController>();
        results = GetComponent<Text>();
        furnitureHealth = assignFurniture();
        // With no furniture of this type in the level the text is left as it is.
        if (furnitureHealth == null)
        {
            return;
        }
        var actualDmgForDisplay = getActualdmgForDisplay();
        // With the defaults 80 and 40: 90 falls in the low-damage band, 50 in the medium band, 20
        // in the high band and exactly 0 is destroyed; a negative value matches no band, so the
        // text keeps its previous color and content.
        if (actualDmgForDisplay >= lowDamageTreshold)
        {
            results.color = lowDamageColor;
            results.text = getStatusText(lowDamageTextId);
        }
        else if (actualDmgForDisplay < lowDamageTreshold && actualDmgForDisplay >= mediumDamageTreshold)
        {
            results.color = mediumDamageColor;
            results.text = getStatusText(mediumDamageTextId);
        }
        else if (actualDmgForDisplay < mediumDamageTreshold && actualDmgForDisplay > 0)
        {
            results.color = highDamageColor;
            results.text = getStatusText(highDamageTextId);
        } else if (actualDmgForDisplay == 0)
        {
            results.color = destroyedColor;
            results.text = getStatusText(destroyedTextId);
        }
    }

    private float getActualdmgForDisplay()
    {
        // E.g. integrity 80 and an overall percentage of 50 gives 80 * 0.5 = 40.
        return furnitureHealth.GetActualFurnitureIntegrity() * (dmgController.getOverallPercentageDamage() / 100f);
    }

    private string getStatusText(int textId)
    {
        // A zero id or an empty localized text leaves the Text's current content, so the text
        // already set in the scene serves as the fallback.
        if (textId == 0 || languageController.getText(textId) == string.Empty)
        {
            return results.text; // jedna se o text v lokalizaci
        } else
        {
            return languageController.getText(textId);
        }

    }

    private FurnitureProperties assignFurniture()
    {
        FurnitureProperties[] arr = GameObject.FindGameObjectWithTag(Tags.ROOM_OBJECT_TAG).GetComponent<RoomDamageHandler>().FindFurnitureOnScene();
        // The first furniture of the matching type wins; any others of that type are ignored.
        foreach (var item in arr)
        {
            if (item.furnitureType == furnitureType)
            {
                return item;
            }
        }
        return null;
    }
}
