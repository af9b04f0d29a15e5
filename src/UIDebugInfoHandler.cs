/*
 * Debug overlay whose child objects are shown or hidden together by a static debugEnabled flag
 * that debugModeEnableKey toggles. In debug builds it refreshes each frame the music manager's
 * current clip name and the level name cached in OnEnable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIDebugInfoHandler : MonoBehaviour
{
    private RectTransform debugScreen;
    public InputController inputController;

    /// <summary>
    /// Static, so every instance shares one toggle and any code can read it.
    /// </summary>
    public static bool debugEnabled { get; private set; } = false;

    public Text musicText;
    public Text levelNameText;
    private string levelName;

    public KeyCode debugModeEnableKey = KeyCode.P;
    public EPlayerButtons switchDebugInfo = EPlayerButtons.NextWorld;
    
    private void OnEnable()
    {
        debugScreen = GetComponent<RectTransform>();
        // Applies the current toggle to the children at once, so a newly enabled overlay matches
        // it.
        handleRectChilds();
        levelName = "Level: " + MechanicsHelper.getLevelName();
    }
    
    // Use this for initialization
	void Start ()
    {
	    inputController = GameObject.FindGameObjectWithTag("GameController")
	       .GetComponent<InputController>();
    }
	
	// Update is called once per frame
	void Update ()
	{
	    if (!Debug.isDebugBuild)
	    {
	        return;
	    }

	    try
	    {
	        // Any exception on this chain is swallowed, and the label keeps its previous text.
	        musicText.text = MusicPlaylistManager.Instance.audioSource.clip.name;
	    }
	    catch (Exception)
	    {
	    }

	    if (levelNameText != null)
        {
            levelNameText.text = levelName;
	    }
            
	    if (Input.GetKeyDown(debugModeEnableKey))
	    {
	        debugEnabled = !debugEnabled;
	        handleRectChilds();
	    }
	}
    
    public void handleRectChilds()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(debugEnabled);
        }
    }
}
