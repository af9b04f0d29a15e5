/*
 * Moves a marker along a horizontal line in the top panel, with a number beside it. When damage is
 * enabled, the marker tracks the overall damage percentage, its sprite changes by band and the
 * text counts toward the value. When damage is disabled, the marker tracks the share of furniture
 * inside the room and the text shows an inside/total count. Update changes nothing while the
 * active objective reports the exit zone.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class UITopPanelDmgSlider : MonoBehaviour
{

    public RectTransform dmgLine;
    public Sprite lowDmgTexture, mediumDmgTexture, highDmgTexture;
    enum Mode
    {
        NoDamage,
        Damage
    };


    RectTransform thisRect;
    LevelDamageLimitController damageController;
    RoomSpaceCheck furnitureCheck;
    ObjectiveBase objective;
    Mode dmgSliderMode;

    /// <summary>
    /// Text speed in percentage points per second. It is derived each frame from
    /// spSliderMovementSpeed, so the text and the marker cover the full range in the same time.
    /// </summary>
    float damageTextMovementSpeed;
    float lineWidth;
    /// <summary>
    /// Line ends in the marker's local space, half the line width on either side of the centre.
    /// </summary>
    float minPos;
    float maxPos;

    Image imageTexture;
    Text textDmgVisualisation;
    float actualPositionOnLine;
    float damageValueToShow;
    int actualDamage;
    bool zeroHp = false;
    public float spSliderMovementSpeed = 500;
    public float mpSpliderMovementSpeed = 1000;

    void Start()
    {
        // Auto-fix si se cae porque no encuentra la referencia del objetivo
        loadObjectiveScript();

        damageController = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelDamageLimitController>();
        textDmgVisualisation = transform.GetComponentInChildren<Text>();
        if (damageController.DamageDisabled)
        {
            dmgSliderMode = Mode.NoDamage;
        }
        else
        {
            dmgSliderMode = Mode.Damage;
        }
        furnitureCheck = GameObject.FindGameObjectWithTag("Room").GetComponentInChildren<RoomSpaceCheck>();
        thisRect = GetComponent<RectTransform>();
        imageTexture = GetComponent<Image>();
        lineWidth = dmgLine.rect.width;
        // The displayed value and the marker both start at 100, the right end of the line.
        damageValueToShow = 100;
        maxPos = lineWidth / 2;
        minPos = -lineWidth / 2;
        thisRect.localPosition = new Vector3(maxPos, 0);
        actualPositionOnLine = maxPos;

        imageTexture.sprite = lowDmgTexture;
    }

	void Update()
    {
        // Auto-fix si se cae porque no encuentra la referencia del objetivo
        if (objective == null)
            loadObjectiveScript();

        if (objective.IsInExitZone)
            return;

        actualDamage = damageController.getOverallPercentageDamage();

		damageTextMovementSpeed = ((100 / lineWidth) * spSliderMovementSpeed);

        // Runs once, on the first frame the value is 0 or below. Doubling the speed also doubles
        // the text speed from the next frame, because that speed was already computed for this
        // frame.
        if (actualDamage <= 0 && !zeroHp)
        {
            spSliderMovementSpeed *= 2;
            zeroHp = true;
        }

        if (objective.IsInExitZone)
            return;

        updateSliderMovement();
        updateDamageLine();
        updateDamageText();
    }

    float getActualPositionOnLine()
    {
        if (dmgSliderMode == Mode.Damage)
        {
            return ((actualDamage * (maxPos - minPos)) / 100) + minPos;
        }
        return ((furnitureCheck.getFurnitureCountInsideInPercents() * (maxPos - minPos)) / 100) + minPos;
    }

    void updateSliderMovement()
    {
        switch (dmgSliderMode)
        {
            case Mode.Damage:
                thisRect.localPosition = Vector3.MoveTowards(thisRect.localPosition, new Vector3(getActualPositionOnLine(), thisRect.localPosition.y), Time.deltaTime * spSliderMovementSpeed);
                break;
            case Mode.NoDamage:
                thisRect.localPosition = Vector3.MoveTowards(thisRect.localPosition, new Vector3(getActualPositionOnLine(), thisRect.localPosition.y), Time.deltaTime * mpSpliderMovementSpeed);
                break;
        }
    }

    void updateDamageLine()
    {
        switch (dmgSliderMode)
        {
            case Mode.Damage:
                // Bands: above 80 uses the low sprite, 31 to 80 the medium sprite, and 30 or less,
                // including 0 and below, the high sprite.
                if (actualDamage > 80)
                {
                    imageTexture.sprite = lowDmgTexture;
                }
                else if (actualDamage <= 80 && actualDamage > 30)
                {
                    imageTexture.sprite = mediumDmgTexture;
                }
                else if (actualDamage <= 30 && actualDamage > 0)
                {
                    imageTexture.sprite = highDmgTexture;
                }
                else if (actualDamage <= 0)
                {
                    imageTexture.sprite = highDmgTexture;
                }
                break;
            case Mode.NoDamage:
                if (furnitureCheck.FurnitureInsideRoom)
                {
                    imageTexture.sprite = lowDmgTexture;
                }
                else
                {
                    imageTexture.sprite = highDmgTexture;
                }
                break;
        }
    }
    void updateDamageText()
    {
        switch (dmgSliderMode)
        {
            case Mode.Damage:
                damageValueToShow = Mathf.MoveTowards(damageValueToShow, actualDamage, Time.deltaTime * damageTextMovementSpeed);
                
                float dmgToText;
                // A value strictly between 0 and 1 is shown as 1, so a value just above 0 never
                // reads as 0. Other values are truncated, so 42.7 shows as 42.
                if (damageValueToShow > 0 && damageValueToShow < 1)
                {
                    dmgToText = 1;
                }
                else
                {
                    dmgToText = (int)damageValueToShow;
                }
                textDmgVisualisation.text = dmgToText.ToString();
                break;
            case Mode.NoDamage:
                float furnitureInScene = furnitureCheck.FurnitureInSceneCount;
                float furnitureInside = furnitureCheck.FurnitureInsideCount;
                textDmgVisualisation.text = furnitureInside + "/" + furnitureInScene;
                break;
        }
    }

    /// <summary>
    /// Takes the first enabled ObjectiveBase on the GameController object; Update calls this again
    /// whenever no reference is held.
    /// </summary>
    void loadObjectiveScript()
    {
        List<ObjectiveBase> objectiveScripts = GameObject.FindGameObjectWithTag("GameController").GetComponents<ObjectiveBase>().ToList();
        foreach(ObjectiveBase ob in objectiveScripts)
        {
            if(ob.enabled)
            {
                objective = ob;
                break;
            }
        }
    }
}
