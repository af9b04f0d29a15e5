/*
 * Checks the opening scene chain: the splash scene passes through the loading scene to the main
 * menu, and pressing Return on the main menu loads the first level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : EngineTest
{
    [Fact]
    public void SplashScreenGoesThroughTheLoadingSceneToTheMainMenu()
    {
        Scenes.RegisterAll();
        string loaded = "";
        // Appends each loaded scene's name plus a space, so the final string records the load
        // order.
        SceneManager.sceneLoaded += (scene, mode) => loaded += scene.name + " ";
        EngineLoop.LoadScene("splash");

        Assert.Equal(Camera.main, GameObject.Find("SplashCanvas").GetComponent<Canvas>().worldCamera);
        Assert.True(Program.RunUntilScene("0Main_menu", 30f));
        Assert.Equal("splash 3LoadingScene 0Main_menu ", loaded);
    }

    [Fact]
    public void StoryOnAFreshSaveStartsTheFirstLevel()
    {
        Scenes.RegisterAll();
        EngineLoop.LoadScene("0Main_menu");
        EngineLoop.Step();

        Program.Press(KeyCode.Return);

        Assert.True(Program.RunUntilScene("W0L1", 5f));
    }
}
