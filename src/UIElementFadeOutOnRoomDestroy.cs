/*
 * Fades a UI graphic out once the level controller reports the room destroyed or the top panel
 * forces a fade-out. It hides the object outright when the objective reports the exit zone. Start
 * caches the graphic, the controller on the "GameController" object and the panel. Update runs the
 * checks each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIElementFadeOutOnRoomDestroy : MonoBehaviour
{
	MaskableGraphic element;
	LevelDamageLimitController dmgController;
	UITopPanelFadeout topPanel;
	ObjectiveBase objective;
	bool fadedOut;

	// Use this for initialization
	void Start ()
	{
		if (!GetComponent<MaskableGraphic> ())
		{
			this.enabled = false;
		}

		element = GetComponent<MaskableGraphic> ();
		dmgController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<LevelDamageLimitController> ();
		topPanel = FindObjectOfType<UITopPanelFadeout> ();
	}

	// Update is called once per frame
	void Update ()
	{
		if (objective == null)
		{
			objective = MechanicsHelper.getObjectiveScript ();
		}

		// objective is fetched lazily in Update.
		if (objective.IsInExitZone)
		{
			gameObject.SetActive (false);
		}

		if (dmgController == null || topPanel == null)
		{
			return;
		}

		if (dmgController.roomDestroyed || topPanel.forceFadeOut)
		{
			if (!fadedOut)
			{
				Color col = element.color;
				// Alpha drops by 2 per second, so a fully opaque element is gone in 0.5 s.
				col.a -= fadeoutSpeed * Time.deltaTime;
				element.color = col;

				if (col.a <= 0)
				{
					fadedOut = true;
				}
			}
		}
	}

	float fadeoutSpeed = 2f;
}
