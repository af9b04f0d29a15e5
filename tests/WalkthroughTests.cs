using UnityEngine;
using Xunit;

public class WalkthroughTests : EngineTest
{
    [Fact]
    public void ExitThenConfirmSavesCompletionAndTheNextUnlockAndLoadsTheNextLevel()
    {
        Scenes.RegisterAll();
        EngineLoop.LoadScene("W0L1");
        EngineLoop.Run(0.2f);

        EnterExit();
        Program.Press(KeyCode.Return);

        Assert.True(Program.RunUntilScene("W0L2", 5f));
        SaveSystem readBack = ScriptableObject.CreateInstance<SaveSystem>();
        readBack.loadData(false);
        Assert.True(readBack.checkSavedData(0, 1, 1));
        Assert.True(readBack.checkSavedData(0, 2, 0));
    }
}
