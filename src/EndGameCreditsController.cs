using UnityEngine;
using System.Collections;
using Com.LuisPedroFonseca.ProCamera2D;

public class EndGameCreditsController : MonoBehaviour 
{
	
	InputController input;
	public Credits credits;
	
	void Start () 
	{
		input = GetComponent<InputController>();
		
		ProCamera2DTransitionsFX.Instance.TransitionEnter();
	}
	
	void Update () 
	{	
		if (credits.IsFinished())
			checkForMainMenu();
	}
	
	void checkForMainMenu()
	{
		// Any key works here, not the InputController bindings.
		if (Input.anyKey) {
			loadMainMenuScene();
		}
	}
	
	void loadMainMenuScene()
	{
		// Keys held over several frames start the coroutine each frame.
		StartCoroutine(loadMainMenu());
	}
	
	private IEnumerator loadMainMenu()
	{
		ProCamera2DTransitionsFX.Instance.TransitionExit();
		yield return new WaitForSeconds(ProCamera2DTransitionsFX.Instance.DurationEnter);
		LoadingSceneController.LoadScene(LoadingType.MainMenu);
	}
	
}
