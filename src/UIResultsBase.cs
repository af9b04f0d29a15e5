/*
 * Shared base for end-of-level result panels: holds the scene-assigned texts and text ids, and
 * fills the laboratory-points line and the room-integrity line. OnEnable caches the parent's
 * UIEndGameResultsPicker and the damage controller; subclasses call it first and then use the two
 * helpers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIResultsBase : MonoBehaviour
{
    public RectTransform finishedHeader;
    public Text pointsObtainText;
    public Text roomIntegrityText;
    public GameObject pointsIndicator; // claim reward indicator - image
    [Header("Laboratory unlocks text id")]
    public int unlockPointTextId;
    public int unlockLabLevelTextId;
    [Tooltip("pripad kdy jsou vsechny lab levely otevrene a hrac dostane bod")]
    public int allLaboratoryPointsUnlockedTextId;
    public int getPointOnlyTextId;
    [Header("Integrity text id")]
    public int integrityTextId;

    protected LevelDamageLimitController damageController;
    protected int worldId;

    private UIEndGameResultsPicker resultsPicker;

    protected virtual void OnEnable()
    {
        // The picker must sit on this panel's direct parent.
        resultsPicker = transform.parent.GetComponent<UIEndGameResultsPicker>();
        damageController = GameObject.FindGameObjectWithTag(Tags.GAME_CONTROLLER_TAG).GetComponent<LevelDamageLimitController>();
    }

    protected void handleLabUnlockText()
    {

        // The exact-maximum check comes before the over-maximum and per-level unlock checks, so
        // the final point shows allLaboratoryPointsUnlockedTextId even when a lab level also
        // unlocks at that count; otherwise the remaining points, e.g. 3, fill unlockPointTextId.
        if (resultsPicker.areLabPointsReached())
        {
            pointsObtainText.text = TextLanguageSelector.getTextFromLanguageFile(allLaboratoryPointsUnlockedTextId);
        }
        else if (resultsPicker.areLabPointsOverReached())
        {
            pointsObtainText.text = TextLanguageSelector.getTextFromLanguageFile(getPointOnlyTextId);
        }
        else if (resultsPicker.isLaboratoryLevelUnlocked())
        {
            pointsObtainText.text = TextLanguageSelector.getTextFromLanguageFile(unlockLabLevelTextId);
        }
        else
        {
            pointsObtainText.text = TextLanguageSelector.getTextFromLanguageFileWithReplacedString(unlockPointTextId, resultsPicker.pointsToNextUnlock().ToString());
        }
    }

    protected void setIntegrityText()
    {
        // The overall damage percentage is inserted into the text for integrityTextId.
        roomIntegrityText.text = TextLanguageSelector.getTextFromLanguageFileWithReplacedString(integrityTextId, damageController.getOverallPercentageDamage().ToString());
    }
}
