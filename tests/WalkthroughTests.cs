/*
 * Plays the first level to its exit, confirms with Return, then checks stored progress:
 * completion, the next unlock, the latest level and progress points.
 */
using UnityEngine;
using Xunit;

public class WalkthroughTests : EngineTest
{
    [Fact]
    public void ExitThenConfirmSavesCompletionAndTheNextUnlockAndLoadsTheNextLevelAndANewRunReadsThem()
    {
        Scenes.RegisterAll();
        EngineLoop.LoadScene("W0L1");
        EngineLoop.Run(0.2f);

        EnterExit();
        Program.Press(KeyCode.Return);

        Assert.True(Program.RunUntilScene("W0L2", 5f));
        // A fresh SaveSystem loaded from storage means the checks read what was saved, not
        // in-memory state.
        SaveControllerSingleton.Instance.saveSystem = ScriptableObject.CreateInstance<SaveSystem>();
        SaveControllerSingleton.Instance.saveSystem.loadData(false);
        Assert.True(SaveControllerSingleton.Instance.isLevelCompleted(0, 1));
        Assert.True(SaveControllerSingleton.Instance.isLevelUnlocked(0, 2));
        Assert.Equal(2, SaveControllerSingleton.Instance.getLatestLevelInWorld(0));
        Assert.Equal(1, SaveControllerSingleton.Instance.getProgressPoints());
    }
}
