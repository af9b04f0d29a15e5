using UnityEngine;
using UnityEngine.SceneManagement;

public class LanguageController : MonoBehaviour {
    /// <summary>
    /// Static so the choice survives the scene load and is read by CanvasLanguageController.Awake.
    /// </summary>
    public static Language activeLanguage;
    public string mainMenuSceneName;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void setLanguage(GetLanguageEnum l)
    {
        activeLanguage = l.languageState;
        SceneManager.LoadScene(mainMenuSceneName);
    }
}
