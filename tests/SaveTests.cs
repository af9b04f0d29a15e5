using UnityEngine;
using Xunit;

public class SaveTests : EngineTest
{
    [Fact]
    public void SavedProgressIsReadBackFromTheFileByANewSaveSystem()
    {
        SaveSystem save = ScriptableObject.CreateInstance<SaveSystem>();
        save.saveLevelProgress(0, 1, 1);
        save.saveLevelProgress(0, 2, 0);

        SaveSystem next = ScriptableObject.CreateInstance<SaveSystem>();
        next.loadData(false);

        Assert.True(next.checkSavedData(0, 1, 1));
        Assert.True(next.checkSavedData(0, 2, 0));
        Assert.Equal(1, next.getPoints());
    }
}
