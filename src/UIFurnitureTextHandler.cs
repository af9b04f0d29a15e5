/*
 * Fills a Text every frame with a furniture summary built from the room's furniture list, which
 * Start fetches once. generateResultText turns an integrity value and a name into one rich-text
 * line whose color tag comes from colorToHex.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFurnitureTextHandler : MonoBehaviour
{
    public int lowDamageLimit = 80;
    public int mediumDamageLimit = 40;
    public int hifhDamageLimit = 10;

    public Color32 lowDamageColorText;
    public Color32 mediumDamageColorText;
    public Color32 highDamageColorText;
    public Color32 destroyedColorText;

    private FurnitureProperties[] furniture;
    private Text resultText;

    // Use this for initialization
    void Start()
    {
        resultText = GetComponent<Text>();
        furniture = GameObject.FindGameObjectWithTag(Tags.ROOM_OBJECT_TAG).GetComponent<RoomDamageHandler>().FindFurnitureOnScene();
    }

    // Update is called once per frame
    void Update()
    {
        generateFurnitureInfo();
    }

    private void generateFurnitureInfo()
    {
        string resultString = "\n";
        foreach (var item in furniture)
        {

        }
        resultText.text = resultString;
    }

    private string generateResultText(int furnitureIntegrity, string furnitureName)
    {
        // Above lowDamageLimit gives the first line and strictly between the two limits gives the
        // second; a value equal to a limit or at or below mediumDamageLimit returns an empty
        // string, e.g. 80 with the defaults.
        if (furnitureIntegrity > lowDamageLimit)
        {
            return furnitureName + "<color=" + colorToHex(lowDamageColorText) + "> in great condition</color> \n";
        }
        else if (furnitureIntegrity < lowDamageLimit && furnitureIntegrity > mediumDamageLimit)
        {
            return furnitureName + "<color=" + colorToHex(mediumDamageColorText) + "> is firmly damaged</color> \n";
        }
        return string.Empty;
    }

    private string colorToHex(Color32 color)
    {
        // Alpha is dropped; e.g. r=255, g=128, b=0 gives "#FF8000".
        return "#" + color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
    }
}
