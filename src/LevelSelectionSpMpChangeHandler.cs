/*
 * Holds the level selection mode in static state. When the switch button is pressed, it flips
 * between singleplayer and coop, saves the highlighted ids and reloads the selection screen, so
 * every widget rebuilds for the new mode.
 */
using UnityEngine;

public class LevelSelectionSpMpChangeHandler : MonoBehaviour {

    public static GameModeType type;
    public static bool updateForTextEnabled;

    public EPlayerButtons changeModeKey = EPlayerButtons.SwitchSingleCoop;

    private NXInputModule input;

	void Start ()
    {
        updateForTextEnabled = true;
        input = GameObject.FindGameObjectWithTag("InputController").GetComponent<NXInputModule>(); 
	}
	
	void Update ()
    {
	    if(input.GetButtonDown(changeModeKey, false) )
        {
            if (type == GameModeType.Singleplayer)
                type = GameModeType.Coop;
            else if (type == GameModeType.Coop)
                type = GameModeType.Singleplayer;

            LevelSelectionButtonHandler.keepLevelIdOverScenes();
            LoadingSceneController.LoadScene(LoadingType.LevelSelectionScreen);
            // Disabling this handler stops further toggles while the screen loads, and clearing
            // the flag freezes the objectives text.
            this.enabled = updateForTextEnabled = false;
        }
	}

}
