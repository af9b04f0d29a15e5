/*
 * Checks that LoadingSceneController routes each LoadingType or explicit target through a loading
 * scene to the expected scene. World and level ids must carry across a world boundary, and a vinyl
 * achievement must be counted on the loading screen. Each test registers all scenes, sets ids on
 * the progression container, requests a load, then runs the engine loop until the target scene is
 * active within a time limit.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingTests : EngineTest
{
    [Fact]
    public void NextLevelAfterAWorldsLastLevelLoadsTheNextWorldsFirstLevel()
    {
        // From world 0 level 2, the last of world 0 going by the test name, NextLevel must pass
        // through 3LoadingScene to W1L1 and move the ids to 1, 1.
        Scenes.RegisterAll();
        Scenes.Progression.setWorldAndLevelId(0, 2);
        LoadingSceneController.LoadScene(LoadingType.NextLevel);
        EngineLoop.Step();
        Assert.Equal("3LoadingScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        Assert.True(Program.RunUntilScene("W1L1", 1f));
        Assert.Equal(1, Scenes.Progression.getActualWorldId());
        Assert.Equal(1, Scenes.Progression.getActualLevelId());
    }

    [Fact]
    public void EachLoadingTypeReachesItsScene()
    {
        Scenes.RegisterAll();
        EngineLoop.Build(Scenes.SaveController);
        // From world 1 level 1, NextLevel is expected to end on EndGameCredits rather than another
        // level.
        Scenes.Progression.setWorldAndLevelId(1, 1);
        LoadingSceneController.LoadScene(LoadingType.NextLevel);
        Assert.True(Program.RunUntilScene("EndGameCredits", 1f));

        Scenes.Progression.setWorldAndLevelId(1, 1);
        LoadingSceneController.LoadScene(LoadingType.ActualLevel);
        Assert.True(Program.RunUntilScene("W1L1", 1f));
        // The world, level and flag overload is expected to reach W0L2MP.
        LoadingSceneController.LoadScene(0, 2, true);
        Assert.True(Program.RunUntilScene("W0L2MP", 1f));
        LoadingSceneController.LoadScene("W0L1");
        Assert.True(Program.RunUntilScene("W0L1", 1f));
        LoadingSceneController.LoadScene(LoadingType.MainMenu);
        Assert.True(Program.RunUntilScene("0Main_menu", 1f));
        LoadingSceneController.LoadScene(LoadingType.LevelSelectionScreen);
        Assert.True(Program.RunUntilScene("1LevelsSelection", 1f));
        LoadingSceneController.LoadScene(LoadingType.MinigamesSelectionScreen);
        Assert.True(Program.RunUntilScene("2MinigamesLevelSelection", 1f));
    }

    [Fact]
    public void SevenPointsUnlockTheFirstVinylAchievementOnTheLoadingScreen()
    {
        Scenes.RegisterAll();
        // Seven world-0 levels saved with 1 point each. Two steps after loading are expected to
        // call SetCount exactly once for COLLECT_VINYLS_7.
        for (int level = 1; level <= 7; level++) Scenes.Save.saveLevelProgress(0, level, 1);
        EngineLoop.Build(Scenes.SaveController);
        LoadingSceneController.LoadScene("W0L1");
        EngineLoop.Step();
        EngineLoop.Step();

        Assert.Equal(1, Steamworks.SteamUserStats.SetCount["COLLECT_VINYLS_7"]);
    }
}
