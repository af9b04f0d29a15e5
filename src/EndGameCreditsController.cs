/*
 * Shows the end-game credits after an entry transition. Once the credits report they are finished,
 * any key returns to the main menu: the exit transition plays, its duration elapses, and the main
 * menu scene loads.
 */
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
		if (Input.anyKey) {
			loadMainMenuScene();
		}
	}
	
	void loadMainMenuScene()
	{
		// Disabled so keys held over several frames start the coroutine once; it runs on.
		StartCoroutine(loadMainMenu());
		enabled = false;
	}
	
	private IEnumerator loadMainMenu()
	{
		ProCamera2DTransitionsFX.Instance.TransitionExit();
		yield return new WaitForSeconds(ProCamera2DTransitionsFX.Instance.DurationExit);
		LoadingSceneController.LoadScene(LoadingType.MainMenu);
	}
	
}
