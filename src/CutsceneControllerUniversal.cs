/*
 * Runs a cutscene of timed screens. Awake makes every image and text under root transparent, picks
 * the voice-over set for the current world and level, and keeps that level's lines. Start then
 * shows the first line. Each line names a screen by index, and that screen fades its text in,
 * holds it and fades it out on its own. Update waits for the screen to finish, then shows the next
 * line or, after the last, loads the next level; the cutscene skip button loads it at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;

public class CutsceneControllerUniversal : MonoBehaviour
{
	public GameObject root;
	public EPlayerButtons skipButton = EPlayerButtons.Confirm;
	public EPlayerButtons cutsceneSkipButton = EPlayerButtons.Pause;
	
	public TextAsset engText;
	public List<CutsceneScreen> cutsceneScreens;


	public VoiceOverManager voiceOverManager;

	private InputController inputController;

	public bool dontLoadNextLevelForTest = false;
	public bool debugMode = false;
	public int debugWorldId = 0;
	public int debugLevelId = 0;

	private int actualWorldId;
	private int actualLevelId;
	private int lineIndex;
	private int lastTextIndex;

	private ArgumentList<string,int> lineToDisplay;
	private LoadingSceneController loadingController;
	private bool readyToLoadNextLevel;
	private bool cutsceenFinished;
	private bool cutsceenReady;

	private VoiceOver vo;

	/// <summary>
	/// Index into cutsceneScreens of the screen showing the current line, or -1 before any line is
	/// shown.
	/// </summary>
	private int currentScreenIndx = -1;

	/// <summary>
	/// Starts the voice clip whose id equals lineIndex and returns its length, which becomes the
	/// screen's hold time. 1 second is used when there is no manager or no matching clip.
	/// </summary>
	private float PlayVO()
	{
		if (voiceOverManager == null)
				return 1;
		float t;
		vo = voiceOverManager.Play (lineIndex, out t);

		return t;
	}

	private void StopVO()
	{
		if (voiceOverManager == null)
						return;
		if (vo == null)
						return;
		vo.Stop ();
		vo = null;

		
	}


	void Awake () 
	{

		// hide all
		foreach (UnityEngine.UI.Image img in root.GetComponentsInChildren<UnityEngine.UI.Image>())
		{
			img.color = new Color (img.color.r, img.color.g, img.color.b, 0);
		}

		foreach (UnityEngine.UI.Text text in root.GetComponentsInChildren<UnityEngine.UI.Text>())
		{
			text.color = new Color (text.color.r, text.color.g, text.color.b, 0);
		}

		readyToLoadNextLevel = false;
		cutsceenFinished = false;
		lineIndex = 0;
		loadingController = GetComponent<LoadingSceneController>();

		if (debugMode) {
			actualLevelId = debugLevelId;
			actualWorldId = debugWorldId;
		}
		else {
			actualLevelId = loadingController.getActualLevelId();
			actualWorldId = loadingController.getActualWorldId();
		}

		// select voice over
		voiceOverManager = null;
		// Each manager with matching IDs is initialised and starts its music; if several match,
		// the last one found serves the lines.
		foreach (VoiceOverManager vo in GetComponentsInChildren<VoiceOverManager>()) 
		{
			if(vo.worldId == actualWorldId && vo.levelId == actualLevelId)
			{
				voiceOverManager = vo;
				vo.Init();
				vo.PlayMusic();
			}
		}
		loadingController.enabled = false;
		
		switch (LanguageController.activeLanguage)
		{
		case Language.English:
			lineToDisplay = parseText(engText);
			break;
		}
		
		
	}

	private void Start() 
	{
		ProCamera2DTransitionsFX.Instance.TransitionEnter();
		inputController = GetComponent<InputController>();

		// With no lines, Update finds no screen and no line left, so it loads the next level on
		// its first frame.
		if (lineToDisplay.Count == 0) {
			Debug.LogWarning("something is wrong. You are probably running cutscene with wrong world id and/or level id or there is no text for this cutscene in text file.");
			readyToLoadNextLevel = true;
		}
		else {
			NextLine();
		}

		// Update does nothing until this is set, so no input is read before the first line is
		// shown.
		cutsceenReady = true;
	}
	
	void Update () 
	{

		 if (!cutsceenReady)
						return;
		
		if(cutsceenFinished)
			return;

		if(inputController.inputScheme.GetButtonDown(cutsceneSkipButton))
		{
			StartCoroutine(LoadSceneCoroutine());
			return;
		}

		// A line with an actor outside the screens leaves the index at -1, so the next line shows
		// on the following frame; with no line left, or none at all, the next level loads.
		if(currentScreenIndx<0){
		if(lineIndex == lastTextIndex)
			StartCoroutine (LoadSceneCoroutine());
		else
			NextLine ();
		return;
		}


		
		// Skip only shortens a line in its hold phase; the voice clip is stopped either way.
		if(inputController.inputScheme.GetButtonDown(skipButton))
		{
			cutsceneScreens[currentScreenIndx].Skip ();
				StopVO ();
		}

		if(cutsceneScreens[currentScreenIndx].Finished())
		{
		    if(lineIndex == lastTextIndex)
			{
				StartCoroutine (LoadSceneCoroutine());
			}
			else
			{
				NextLine ();
			}
		}
		

	}
	
	private ArgumentList<string, int> parseText(TextAsset languageText)
	{
		string[] allLines = System.Text.RegularExpressions.Regex.Split(languageText.text, "\n");
		ArgumentList<string, int> matches = new ArgumentList<string, int>();
		
		foreach(string line in allLines)
		{
			// Blank lines, such as the one after a final newline, hold no cutscene line.
			if(line.Trim() == string.Empty)
				continue;
			string[] splittedLine = line.Split(';');	

			// && binds tighter than ||, so a world id of -1 keeps every line, whatever its level,
			// except those whose world field is 999. Backslash-n pairs in the text become line
			// breaks.
			if(splittedLine[0] == actualWorldId.ToString() && splittedLine[1] == actualLevelId.ToString() || actualWorldId == -1){
				if(int.Parse(splittedLine[0]) != 999)
					matches.Add(splittedLine[3].Replace("\\n", "\n"), int.Parse(splittedLine[2]));
			}

		}
		
		lastTextIndex = matches.Count;
		return matches;
	}



	void NextLine()
	{
		if (lineIndex >= lastTextIndex)
						return;

		// Message author
		int actualLineActor = lineToDisplay.getArgument (lineIndex);

		// Index 0 and indices past the list never name a screen. Such a line shows nothing but
		// still uses up its index and voice id.
		if (actualLineActor <= 0 || actualLineActor >= cutsceneScreens.Count) {
						actualLineActor = -1; // end of cutscene
		} else {
						// show chosen screen

						if (currentScreenIndx == actualLineActor) {
								cutsceneScreens [actualLineActor].timeout = PlayVO ();
								cutsceneScreens [actualLineActor].Next (lineToDisplay.getUnit (lineIndex));
						} else {
								if (currentScreenIndx >= 0)
										cutsceneScreens [currentScreenIndx].Hide ();
								cutsceneScreens [actualLineActor].timeout = PlayVO ();
								cutsceneScreens [actualLineActor].Show (lineToDisplay.getUnit (lineIndex));
						}
				}

		currentScreenIndx = actualLineActor;

		lineIndex ++;
	}
	
	private IEnumerator LoadSceneCoroutine()
		{
			// prevents the cutsceen to be startedd multiple times
			cutsceenFinished = true;
		
		    // In test mode the cutscene stops here: the flag stays set, so Update does nothing
		    // further.
		    if (dontLoadNextLevelForTest) {
				yield break;
			}

			ProCamera2DTransitionsFX.Instance.TransitionExit();
			yield return new WaitForSeconds(ProCamera2DTransitionsFX.Instance.DurationExit);
			LoadingSceneController.LoadScene(LoadingType.NextLevel);
	}

}
