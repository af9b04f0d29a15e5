/*
 * Exercises SaveSystem's persistence through the real save file: one instance writes, and a fresh
 * instance that loads from disk is the one asserted on, so only what reached the file counts.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests : EngineTest
{
    /// <summary>
    /// A new instance filled by loadData(false), so its values come from the file and not from the
    /// writer's memory.
    /// </summary>
    static SaveSystem Reloaded()
    {
        SaveSystem save = ScriptableObject.CreateInstance<SaveSystem>();
        save.loadData(false);
        return save;
    }

    [Fact]
    public void BestTimeIsReplacedOnlyByALowerTime()
    {
        SaveSystem save = ScriptableObject.CreateInstance<SaveSystem>();
        save.saveBestLevelTime(1, 2, 10f);
        save.saveBestLevelTime(1, 2, 11f);
        // 11 is higher than the stored 10 and is ignored; 9 is lower and replaces it.
        Assert.Equal(10f, Reloaded().getBestTime(1, 2));
        save.saveBestLevelTime(1, 2, 9f);
        Assert.Equal(9f, Reloaded().getBestTime(1, 2));
    }

    [Fact]
    public void OnlyNewValuesOtherThanUnlocksAddPoints()
    {
        SaveSystem save = ScriptableObject.CreateInstance<SaveSystem>();
        // Of these four saves on world 0 level 1, the repeated 2 must add nothing, and the test
        // expects one point in total.
        save.saveLevelProgress(0, 1, 0);
        save.saveLevelProgress(0, 1, 4);
        save.saveLevelProgress(0, 1, 2);
        save.saveLevelProgress(0, 1, 2);
        Assert.Equal(1, Reloaded().getPoints());
    }

    [Fact]
    public void ReadOnlySaveWritesNoFile()
    {
        SaveSystem save = ScriptableObject.CreateInstance<SaveSystem>();
        save.readOnly = true;
        save.saveLevelProgress(0, 1, 1);
        save.saveBestLevelTime(0, 1, 3f);
        // With readOnly set, neither save call may create the file, and the same instance reports
        // level 1 as not saved.
        Assert.False(File.Exists(SaveControllerSingleton.SaveFilePath));
        Assert.False(save.checkSavedData(0, 1, 1));
    }

    [Fact]
    public void BrokenSaveFileLeavesAnEmptySave()
    {
        File.WriteAllText(SaveControllerSingleton.SaveFilePath, "not a save");
        SaveSystem save = Reloaded();
        Assert.Equal(0, save.getPoints());
        Assert.Equal(0, save.getLatestWorld());
        // Opening the file again succeeds only if the failed load released its handle.
        File.Open(SaveControllerSingleton.SaveFilePath, FileMode.Open).Dispose();
    }

    [Fact]
    public void SaveAfterALockedLoadKeepsTheFilesProgress()
    {
        SaveSystem save = ScriptableObject.CreateInstance<SaveSystem>();
        save.saveLevelProgress(0, 1, 1);
        // The file is held with FileShare.None during the load, so the load cannot read it; the
        // save that follows must still keep level 1's saved value.
        using (File.Open(SaveControllerSingleton.SaveFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) save.loadData(false);
        save.saveLevelProgress(0, 2, 0);
        Assert.True(Reloaded().checkSavedData(0, 1, 1));
    }

    [Fact]
    public void TenthKDeletesTheSaveAndGoesToTheMainMenu()
    {
        Scenes.RegisterAll();
        Scenes.Save.saveLevelProgress(0, 1, 1);
        EngineLoop.Build(() =>
        {
            Scenes.SaveController();
            Scenes.Make("GameController", "GameController").AddComponent<InputController>();
            DebugDeleteSaveFile delete = Scenes.Make("DeleteSave").AddComponent<DebugDeleteSaveFile>();
            delete.counterText = Scenes.Make("Counter").AddComponent<Text>();
            delete.infoText = Scenes.Make("Info").AddComponent<Text>();
        });
        EngineLoop.Step();

        // Nine K presses must leave the file in place; the tenth deletes it and loads the main
        // menu.
        for (int i = 0; i < 9; i++) Program.Press(KeyCode.K);
        Assert.True(File.Exists(SaveControllerSingleton.SaveFilePath));
        Program.Press(KeyCode.K);

        Assert.False(File.Exists(SaveControllerSingleton.SaveFilePath));
        Assert.True(Program.RunUntilScene("0Main_menu", 1f));
    }
}
