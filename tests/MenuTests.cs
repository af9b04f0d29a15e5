/*
 * Exercises the main menu and its screens: the minigames button unlocked by progress, submenu
 * switching and Escape back-navigation, save reset, quit, tutorial loading, and back-to-menu from
 * other screens. It also covers button and slider label restyling on selection, submit sounds, and
 * custom template runs. Scenes are built by hand with UI helpers; BuildMenuWithSubmenus is shared
 * by three tests. Navigation uses faked axes and key presses, so several tests step or wait
 * between inputs.
 */
using System.IO;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    static Button MenuButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
    {
        // The listener is added to onClick, so submitting or invoking the button runs it.
        Button button = UI(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static GameObject Selected() { return EventSystem.current.currentSelectedGameObject; }

    static void Select(GameObject go) { EventSystem.current.SetSelectedGameObject(go); }

    [Fact]
    public void MainMenuOpensLevelSelectionOnceProgressExistsAndMinigamesAfterWorldZero()
    {
        Scenes.RegisterAll();
        Button minigames = null;
        // With no saved progress, the minigames button must come up non-interactable.
        EngineLoop.LoadScene("0Main_menu");
        EngineLoop.Build(() => minigames = Scenes.Make("MinigamesButton").AddComponent<Button>());
        minigames.gameObject.AddComponent<MainMenuMinigamesButtonHandler>();
        EngineLoop.Step();
        Assert.False(minigames.interactable);

        // Saving 0 and then 1 for world 0 level 1 creates progress; the rebuilt menu must then
        // enable the button.
        Scenes.Save.saveLevelProgress(0, 1, 0);
        Scenes.Save.saveLevelProgress(0, 1, 1);
        EngineLoop.LoadScene("0Main_menu");
        EngineLoop.Build(() => minigames = Scenes.Make("MinigamesButton").AddComponent<Button>());
        minigames.gameObject.AddComponent<MainMenuMinigamesButtonHandler>();
        EngineLoop.Step();
        Assert.True(minigames.interactable);
        // The first Return after 0.1 s leaves the main menu active for at least 0.5 s. The second
        // Return must reach level selection within 2 s.
        EngineLoop.Run(0.1f);
        Program.Press(KeyCode.Return);
        EngineLoop.Run(0.5f);
        Assert.Equal("0Main_menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        Program.Press(KeyCode.Return);
        Assert.True(Program.RunUntilScene("1LevelsSelection", 2f));
    }

    /// <summary>
    /// Builds a menu canvas with a root and four submenus, all but the root inactive. Options gets
    /// a jump button pointing at the root, which Escape uses to go back.
    /// </summary>
    GameObject BuildMenuWithSubmenus(out MainMenuSubmenusHandler submenus, out MainMenuSceneLoader loader)
    {
        MainMenuSubmenusHandler handler = null;
        MainMenuSceneLoader menuLoader = null;
        GameObject canvas = null;
        // Locals stand in for the out parameters because C# lambdas cannot capture out parameters;
        // they are copied out after the build.
        EngineLoop.Build(() =>
        {
            Scenes.Camera();
            Scenes.SaveController();
            Scenes.InputSystem();
            canvas = UI("MenuCanvas");
            canvas.AddComponent<InputController>();
            canvas.AddComponent<UISoundsContainer>().backSound = new AudioClip("back", 0.2f);
            handler = canvas.AddComponent<MainMenuSubmenusHandler>();
            menuLoader = canvas.AddComponent<MainMenuSceneLoader>();
            menuLoader.levelProgressionContainer = Scenes.Progression;
            handler.root = UI("Root", canvas.transform);
            handler.optionsMenu = UI("Options", canvas.transform);
            handler.soundOptionsMenu = UI("Sound", canvas.transform);
            handler.resetSaveMenu = UI("Reset", canvas.transform);
            handler.creditsMenu = UI("Credits", canvas.transform);
            handler.optionsMenu.AddComponent<MainMenuJumpButton>().submenuToJump = handler.root;
            foreach (GameObject sub in new[] { handler.optionsMenu, handler.soundOptionsMenu, handler.resetSaveMenu, handler.creditsMenu }) sub.SetActive(false);
        });
        // One step lets the built components initialise before the tests call into them.
        EngineLoop.Step();
        submenus = handler;
        loader = menuLoader;
        return canvas;
    }

    [Fact]
    public void SubmenusOpenAndBackReturnsToTheRoot()
    {
        Scenes.RegisterAll();
        MainMenuSubmenusHandler submenus;
        MainMenuSceneLoader loader;
        BuildMenuWithSubmenus(out submenus, out loader);

        // Options replaces the root, Sound opens from Options, and back returns to Options.
        submenus._openOptions();
        Assert.True(submenus.optionsMenu.activeSelf);
        Assert.False(submenus.root.activeSelf);
        submenus._openSoundOptions();
        Assert.True(submenus.soundOptionsMenu.activeSelf);
        submenus._backToOptionsSubmenu();
        Assert.True(submenus.optionsMenu.activeSelf);

        // Escape from Options must show the root again and hide Options through its jump button.
        Program.Press(KeyCode.Escape);
        Assert.True(submenus.root.activeSelf);
        Assert.False(submenus.optionsMenu.activeSelf);
    }

    [Fact]
    public void ResetDeletesTheSaveAndReloadsTheMenuAndQuitAsksToQuit()
    {
        Scenes.RegisterAll();
        Scenes.Save.saveLevelProgress(0, 1, 1);
        MainMenuSubmenusHandler submenus;
        MainMenuSceneLoader loader;
        BuildMenuWithSubmenus(out submenus, out loader);

        // ExitGame is expected only to raise quitRequested here, so the test can continue.
        loader.ExitGame();
        Assert.True(Application.quitRequested);

        // Reset must delete the save file, leave world 0 with no opened level, and reload the main
        // menu.
        submenus._resetSave();
        Assert.False(File.Exists(SaveControllerSingleton.SaveFilePath));
        Assert.False(SaveControllerSingleton.Instance.isAnyLevelInWorldOpened(0));
        Assert.True(Program.RunUntilScene("0Main_menu", 1f));
    }

    [Fact]
    public void InstructionsOpenTheTutorialScreenAfterTheTransition()
    {
        Scenes.RegisterAll();
        MainMenuSubmenusHandler submenus;
        MainMenuSceneLoader loader;
        BuildMenuWithSubmenus(out submenus, out loader);

        loader.loadInstructionsScreen();

        Assert.True(Program.RunUntilScene("5TutorialScreen", 2f));
    }

    [Fact]
    public void BackOnAnotherScreenReturnsToTheMainMenu()
    {
        Scenes.RegisterAll();
        EngineLoop.Build(() =>
        {
            Scenes.GameController();
            Scenes.Make("Back").AddComponent<BackToMainMenuBehaviour>().soundContainer = Scenes.Make("Sounds").AddComponent<UISoundsContainer>();
        });
        EngineLoop.Step();

        // Escape does not switch at once: after 0.3 s the scene is still not the main menu, and it
        // arrives within a further second.
        Program.Press(KeyCode.Escape);
        EngineLoop.Run(0.3f);
        Assert.NotEqual("0Main_menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.True(Program.RunUntilScene("0Main_menu", 1f));
    }

    [Fact]
    public void SelectedButtonsRestyleAndSubmitPlaysTheirSound()
    {
        Scenes.RegisterAll();
        AudioClip enter = new AudioClip("enter", 0.2f);
        Button first = null, second = null;
        UIFontPrefsContainer fonts = null;
        EngineLoop.Build(() =>
        {
            Scenes.Camera();
            EventSystem events = Scenes.InputSystem();
            GameObject game = Scenes.Make("GameController", "GameController");
            Scenes.Sound(game);
            GameObject canvas = UI("Canvas");
            fonts = canvas.AddComponent<UIFontPrefsContainer>();
            // The normal and highlighted label colours are checked by exact value after each
            // change of selection.
            fonts.normalFontColor = new Color32(139, 72, 0, 255);
            fonts.highlightedFontColor = new Color32(200, 33, 0, 255);
            canvas.AddComponent<UISoundsContainer>().selectButtonSound = enter;
            canvas.AddComponent<ButtonsRefocus>();
            foreach (string name in new[] { "First", "Second" })
            {
                Button b = UI(name, canvas.transform).AddComponent<Button>();
                b.gameObject.AddComponent<ButtonUpdate>();
                b.gameObject.AddComponent<ButtonsSoundTrigger>();
                GameObject label = UI("Label", b.transform);
                label.AddComponent<Text>();
                label.AddComponent<BetterOutline>();
                label.AddComponent<GradientColor>();
                if (first == null) first = b; else second = b;
            }
            // Second sits 100 units below First, so a downward Vertical move selects it.
            second.transform.localPosition = new Vector3(0f, -100f, 0f);
            // The disabled colour is set after the loop and checked at the end, when Second is
            // non-interactable.
            fonts.disabledFontColor = new Color32(139, 72, 0, 64);
            GameObject volume = UI("Volume", canvas.transform);
            // The volume slider is placed lowest, so the second downward move from Second lands on
            // it.
            volume.transform.localPosition = new Vector3(0f, -200f, 0f);
            volume.AddComponent<Slider>();
            GameObject volumeLabel = UI("VolumeLabel", canvas.transform);
            volumeLabel.AddComponent<Text>().color = fonts.normalFontColor;
            volumeLabel.AddComponent<BetterOutline>();
            volumeLabel.AddComponent<GradientColor>();
            volume.AddComponent<TextChangedOnSliderSelected>().textAffected = volumeLabel;
            events.firstSelectedGameObject = first.gameObject;
        });
        // After 0.1 s, First is selected and its label uses the highlighted colour.
        EngineLoop.Run(0.1f);
        Assert.Equal(first.gameObject, Selected());
        Assert.Equal((Color)fonts.highlightedFontColor, first.GetComponentInChildren<Text>().color);

        // The axis is held for one step and released for another, a single move down.
        Input.SetAxis("Vertical", -1f);
        EngineLoop.Step();
        Input.SetAxis("Vertical", 0f);
        EngineLoop.Step();
        Assert.Equal(second.gameObject, Selected());
        Assert.Equal((Color)fonts.normalFontColor, first.GetComponentInChildren<Text>().color);
        Assert.True(second.GetComponentInChildren<BetterOutline>().enabled);

        // Return on Second must play the enter clip on the first AudioSource of the sound pool.
        Program.Press(KeyCode.Return);
        Assert.Contains(enter, GameObject.FindGameObjectWithTag("SoundPoolManager").GetComponents<AudioSource>()[0].played);

        Text volumeLabel = GameObject.Find("VolumeLabel").GetComponent<Text>();
        Assert.Equal((Color)fonts.normalFontColor, volumeLabel.color);
        // The 0.1 s wait separates this move from the previous one.
        EngineLoop.Run(0.1f);
        Input.SetAxis("Vertical", -1f);
        EngineLoop.Step();
        Input.SetAxis("Vertical", 0f);
        EngineLoop.Step();
        Assert.Equal("Volume", Selected().name);
        Assert.Equal((Color)fonts.highlightedFontColor, volumeLabel.color);
        Assert.True(volumeLabel.GetComponent<BetterOutline>().enabled);
        // Selecting the disabled Second must reset the volume label to normal and show Second's
        // label in the disabled colour.
        second.interactable = false;
        Select(second.gameObject);
        EngineLoop.Step();
        Assert.Equal((Color)fonts.normalFontColor, volumeLabel.color);
        Assert.Equal((Color)fonts.disabledFontColor, second.GetComponentInChildren<Text>().color);
    }

    [Fact]
    public void TemplateRunLoadsTheTemplatesLevel()
    {
        Scenes.RegisterAll();
        // The template holds world 0 level 2, so loadTemplate is expected to reach W0L2.
        LevelProgressionContainer template = ScriptableObject.CreateInstance<LevelProgressionContainer>();
        template.setWorldAndLevelId(0, 2);
        EngineLoop.Build(() =>
        {
            CustomLevelTemplateRun run = Scenes.Make("Template").AddComponent<CustomLevelTemplateRun>();
            run.gameFlow = Scenes.Progression;
            run.template = template;
            run.loadTemplate = true;
        });

        Assert.True(Program.RunUntilScene("W0L2", 1f));
    }
}
