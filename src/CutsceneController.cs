/*
 * Plays a dialogue cutscene from a semicolon-separated text asset. Awake picks the world and
 * level, keeps their lines and shows the first one. Each press of nextTextInput shows the next
 * line in its speaker's object. lineIndex points at the line still to show and lastTextIndex
 * counts the matched lines. Once they are equal, the next press runs the exit transition and loads
 * the next level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;

public class CutsceneController : MonoBehaviour {

	public TextAsset engText;
	public GameObject godBubble;
	public GameObject jimBubble;
	public GameObject joeBubble;
	
	public GameObject godNoBubble;
	public GameObject jimNoBubble;
	public GameObject joeNoBubble;

	private Text uiText;
	private InputController inputController;
	
	public EPlayerButtons nextTextInput = EPlayerButtons.Confirm;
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
	private bool nextSceneStarted;


	void Awake () 
	{
		readyToLoadNextLevel = false;
		nextSceneStarted = false;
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
		loadingController.enabled = false;

        switch (LanguageController.activeLanguage)
        {
            case Language.English:
                lineToDisplay = parseText(engText);
                break;
        }
		
		// With no matching lines nothing is shown, and the first press goes straight to loading.
		if (lineToDisplay.Count == 0) {
			Debug.LogWarning("something is wrong. You are probably running cutscene with wrong world id and/or level id or there is no text for this cutscene in text file.");
			readyToLoadNextLevel = true;
		}
		else {
		chooseActorInCutscene(lineToDisplay);
		// A one-line cutscene is complete as soon as its line is shown.
		if(lineIndex == lastTextIndex)
			readyToLoadNextLevel = true;
		}
	}

    private void Start() 
	{
		ProCamera2DTransitionsFX.Instance.TransitionEnter();
        inputController = GetComponent<InputController>();
	}
	
	void Update () 
	{
		// A press here shows one line; after the final line the flag sends later presses to the
		// loading branch.
		if (inputController.inputScheme.GetButtonDown(nextTextInput) && !readyToLoadNextLevel) {
				chooseActorInCutscene(lineToDisplay);

				if(lineIndex == lastTextIndex)
				readyToLoadNextLevel = true;
		}
		else if (inputController.inputScheme.GetButtonDown(nextTextInput) && readyToLoadNextLevel && !dontLoadNextLevelForTest && !nextSceneStarted) {
				nextSceneStarted = true;
				StartCoroutine (startNextSceneCoroutine ());
		}
	}

	private ArgumentList<string, int> parseText(TextAsset languageText)
	{
		// Lines read world;level;actor;text, so '1;2;3;Hi' is kept for world 1 level 2 as text
		// 'Hi' with actor 3. Every line needs at least two fields. Matched lines need four, with a
		// numeric actor. Text after a further semicolon is dropped.
		string[] allLines = System.Text.RegularExpressions.Regex.Split(languageText.text, "\n");
		ArgumentList<string, int> matches = new ArgumentList<string, int>();
		
		foreach(string line in allLines)
		{
			string[] splittedLine = line.Split(';');	
			if(splittedLine[0] == actualWorldId.ToString() && splittedLine[1] == actualLevelId.ToString()){
				matches.Add(splittedLine[3], int.Parse(splittedLine[2]));
			}
		}
		
		lastTextIndex = matches.Count;
		return matches;
	}

	private void chooseActorInCutscene(ArgumentList<string, int> line)
	{
		// Actors 1 to 3 use the bubble objects and 4 to 6 the no-bubble ones for the same three
		// speakers. Any other number keeps the previous object and text target.
		int actualLineActor = line.getArgument (lineIndex);
        string actualLineText = line.getUnit(lineIndex);
        switch (actualLineActor){
			case 1:
				activateActor (1);
				uiText = jimBubble.GetComponentInChildren<Text>();
				break;

		    case 2:
				activateActor (2);
				uiText = joeBubble.GetComponentInChildren<Text>();
				break;

		    case 3:
				activateActor (3);
				uiText = godBubble.GetComponentInChildren<Text>();
				break;

		    case 4:
				activateActor (4);
				uiText = jimNoBubble.GetComponentInChildren<Text>();
				break;

		    case 5:
				activateActor (5);
				uiText = joeNoBubble.GetComponentInChildren<Text>();
				break;

		    case 6:
				activateActor (6);
				uiText = godNoBubble.GetComponentInChildren<Text>();
				break;

		}

		setUiText (actualLineText);

		// Advanced after display, so callers compare it with lastTextIndex to tell whether the
		// shown line was the last.
		lineIndex ++;
}

    void setUiText(string text)
    {
        uiText.text = text;
        ConversionHelper.UITextConverseNewLine(uiText);
    }

	private IEnumerator startNextSceneCoroutine()
	{
		// Loads only after waiting the exit transition's length, so the load follows the finished
		// transition.
		ProCamera2DTransitionsFX.Instance.TransitionExit();
		yield return new WaitForSeconds(ProCamera2DTransitionsFX.Instance.DurationExit);
		LoadingSceneController.LoadScene(LoadingType.NextLevel);
	}
	
	private void activateActor(int actor)
	{
		// All six are hidden first so at most one speaker shows; an actor outside 1 to 6 leaves
		// none shown.
		jimBubble.SetActive(false);
		joeBubble.SetActive(false);
		godBubble.SetActive(false);
		
		jimNoBubble.SetActive(false);
		joeNoBubble.SetActive(false);
		godNoBubble.SetActive(false);
		
		switch (actor) {
		case 1:
			jimBubble.SetActive(true);
			break;
		case 2:
			joeBubble.SetActive(true);
			break;
		case 3:
			godBubble.SetActive(true);
			break;
		case 4:
			jimNoBubble.SetActive(true);
			break;
		case 5:
			joeNoBubble.SetActive(true);
			break;
		case 6:
			godNoBubble.SetActive(true);
			break;
		}
	}
}
