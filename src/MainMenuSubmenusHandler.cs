/*
 * Switches the main menu's panels from UI button callbacks by toggling which GameObjects are
 * active. Each open and back method clears the EventSystem selection after the swap. Reset save
 * loads the main menu through LoadingSceneController and then deletes the save file. The
 * controller applet call goes to the NX input module fetched in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class MainMenuSubmenusHandler : MonoBehaviour {
    
    public GameObject root;
    public GameObject optionsMenu;
    public GameObject soundOptionsMenu;
    public GameObject resetSaveMenu;
    public GameObject creditsMenu;
    public string tutorialSceneName;

    private NXInputModule inputModule;

    private void Start()
    {
        inputModule = GetComponent<InputController>().inputScheme;
    }

    public void _openOptions()
    {
        root.SetActive(false);
        // Sound options are hidden as well, so the options panel is the only submenu left showing.
        soundOptionsMenu.SetActive(false);
        optionsMenu.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
    }

    public void _backToRoot()
    {
        optionsMenu.SetActive(false);
        root.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
    }

    /// <summary>
    /// Closes every child panel of options, whichever one is open, so a single back handler serves
    /// the sound, credits and reset panels.
    /// </summary>
    public void _backToOptionsSubmenu()
    {
        soundOptionsMenu.SetActive(false);
        creditsMenu.SetActive(false);
        resetSaveMenu.SetActive(false);
        optionsMenu.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
    }

    public void _resetSave()
    {
        LoadingSceneController.LoadScene(LoadingType.MainMenu);
        SaveControllerSingleton.Instance.deleteSaveFile();
    }

    public void _openResetSave()
    {
        optionsMenu.SetActive(false);
        resetSaveMenu.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
    }

    public void _openCredits()
    {
        optionsMenu.SetActive(false);
        creditsMenu.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
    }

    public void _openSoundOptions()
    {
        optionsMenu.SetActive(false);
        soundOptionsMenu.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
    }

    public void _runNXControllersApplet()
    {
        inputModule.ForceControllerApplet();
    }
}
