/*
 * Shows a random localized tip in a UI text once players have been idle for a while, fades it in
 * with DOTween, and fades it out shortly after a player moves. Start gathers the players, the
 * in-game menu, the objective and a filtered tip list, and Update drives the timers from them.
 * Tips are filtered by their coop flag and objective type. The object disables itself when a
 * GameModeTypeController exists or the objective reports its exit zone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class UIIngameTipsHandler : MonoBehaviour
{
	[Serializable]
	public class TipsSelector
	{
		public int tipId;

		public bool coop;

		public LevelObjectiveType objectiveType;
	}

	public List<TipsSelector> tipsSelector;

	public float showTipsTimer;

	public float onStartTipsTimer;

	public float fadeDuration;

	public float fadeOutDelay;

	public UnityEngine.UI.Text tipText;

	private bool firstTime = true;

	private CanvasLanguageController tipTextFile;

	private float t;

	private bool allowed;

	private bool tipShowed;

	private bool isMultiplayer;

	private IngameMenuController ingameMenu;

	private ObjectiveBase objective;

	private ObjectivePicker objectivePicker;

	private List<string> selectedTips;

	private List<PlayerMovement> playersMovement;

	private void Start()
	{
		// When a GameModeTypeController is tagged in the scene, none of the setup runs and the
		// handler is deactivated.
		if (!GameObject.FindGameObjectWithTag("GameModeTypeController"))
		{
			isMultiplayer = MechanicsHelper.isMultiplayer();
			objective = MechanicsHelper.getObjectiveScript();
			playersMovement = new List<PlayerMovement>(GameObject.FindGameObjectsWithTag("Player").Select((GameObject e) => e.GetComponent<PlayerMovement>()));
			ingameMenu = GameObject.FindGameObjectWithTag("IngameMenu").GetComponent<IngameMenuController>();
			tipTextFile = GetComponent<CanvasLanguageController>();
			t = showTipsTimer;
			// The text starts fully transparent, so the first fade goes from 0 to 1.
			setTextColor(0f);
			objectivePicker = GameObject.FindGameObjectWithTag("GameController").GetComponent<ObjectivePicker>();
			selectedTips = getSelectedTips();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	private void Update()
	{
		if (objective == null)
		{
			objective = MechanicsHelper.getObjectiveScript();
		}
		else if (objective.IsInExitZone)
		{
			gameObject.SetActive(false);
		}
		if (ingameMenu.paused)
		{
			t = showTipsTimer;
			setTextColor(0f);
			tipShowed = false;
		}
		// A moving player restarts the idle countdown while no tip is shown, or starts the
		// fade-out if one is shown.
		foreach (PlayerMovement item in playersMovement)
		{
			if (item.playerMoving && firstTime)
			{
				firstTime = false;
			}
			if (item.playerMoving && !tipShowed)
			{
				t = showTipsTimer;
			}
			else if (item.playerMoving && tipShowed)
			{
				fadeoutTip();
			}
		}
		// The start timer runs only until a player first moves or it expires; after that the idle
		// timer t takes over.
		if (firstTime)
		{
			onStartTipsTimer -= Time.deltaTime;
			if (onStartTipsTimer < 0f)
			{
				firstTime = false;
				showTip();
			}
		}
		else
		{
			t -= Time.deltaTime;
			if (t < 0f && !tipShowed)
			{
				showTip();
			}
		}
	}

	private void fadeoutTip()
	{
		if (gameObject.activeSelf)
		{
			t = showTipsTimer;
			if (firstTime)
			{
				firstTime = false;
			}
			if (tipShowed)
			{
				StartCoroutine(fadeoutDelayCoroutine());
			}
		}
	}

	private void showTip()
	{
		tipText.DOFade(1f, fadeDuration);
		// The integer Random.Range excludes its upper bound, so the index stays within 0 to Count
		// - 1.
		tipText.text = selectedTips[UnityEngine.Random.Range(0, selectedTips.Count)];
		tipShowed = true;
	}

	private void setTextColor(float value)
	{
		Color color = tipText.color;
		color.a = value;
		tipText.color = color;
	}

	private IEnumerator fadeoutDelayCoroutine()
	{
		// Clearing tipShowed after the fade lets the idle countdown show another tip.
		yield return new WaitForSeconds(fadeOutDelay);
		t = showTipsTimer;
		tipText.DOFade(0f, fadeDuration);
		tipShowed = false;
	}

	public List<string> getSelectedTips()
	{
		foreach (TipsSelector item in tipsSelector)
		{
			// Coop entries are forced to Classic, so they pass the objective filter only on
			// Classic levels.
			if (item.coop)
			{
				item.objectiveType = LevelObjectiveType.Classic;
			}
		}
		List<string> list = new List<string>();
		int textLinesCount = tipTextFile.TextLinesCount;
		// Text lines are numbered from 1 to TextLinesCount. A line is skipped if any selector with
		// its id has a mismatching coop flag or objective; for example, a coop tip is skipped in
		// single player. Ids with no selector are always kept.
		for (int i = 1; i < textLinesCount + 1; i++)
		{
			if (tipsSelector.Any((TipsSelector e) => e.tipId == i && e.coop != MechanicsHelper.isMultiplayer()))
			{
				continue;
			}
			if (tipsSelector.Any((TipsSelector e) => e.tipId == i && e.objectiveType != objectivePicker.levelObjective))
			{
				continue;
			}
			list.Add(tipTextFile.getText(i));
		}
		return list;
	}
}
