/*
 * Top-panel texts that show the level's overall percentage damage and its damage limit every
 * frame. TopPanelBase caches the Text, the damage controller and the room in Awake, so they are
 * set before either subclass's Update runs, and in Start it disables the panel when the damage
 * objective is negative.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Obsolete("old dmg system")]
public class PanelUIIntegrityInfo : TopPanelBase
{
    private void Update()
    {
        InfoText.text = Objective.getOverallPercentageDamage().ToString() + "%";
    }
}

[Obsolete("old dmg system")]
public class PanelUIObjectiveInfo : TopPanelBase
{
    private void Update()
    {
        InfoText.text = "Damage limit: " + Objective.DamageObjective + "%";
    }
}

[Obsolete("old dmg system")]
public class TopPanelBase : MonoBehaviour
{
    protected Text InfoText;
    protected LevelDamageLimitController Objective;
    protected RoomDamageHandler Room;

    void Awake()
    {
        InfoText = GetComponent<Text>();
        Objective = GameObject.FindGameObjectWithTag(Tags.GAME_CONTROLLER_TAG).GetComponent<LevelDamageLimitController>();
        Room = GameObject.FindGameObjectWithTag(Tags.ROOM_OBJECT_TAG).GetComponent<RoomDamageHandler>();
    }
    void Start()
    {
        if (Objective.DamageObjective < 0)
        {
            gameObject.SetActive(false);
        }
    }
}
