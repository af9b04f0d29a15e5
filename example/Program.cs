/*
 * Drives the game without a player through one scripted session, from the splash screen to the end
 * of a level. Main first clears a save whose story is finished. It then waits for the main menu
 * and confirms, and confirms once more if level selection opens instead of a level. PlayLevel then
 * pushes the player, fakes a chair collision, pauses and resumes, and enters the exit. Finally it
 * reads the save back from disk. Every wait goes through RunUntil and every key press through
 * Press, and both advance the shared static EngineLoop, Input and SceneManager state.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part. It registers the scenes, loads the first one and steps
/// frames, pressing keys and sending the physics messages a player's play would cause. The save
/// file stays between runs, so a later run continues from level selection.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.WriteLine("save file: " + SaveControllerSingleton.SaveFilePath);
        Scenes.RegisterAll();
        // Runs before any scene is loaded, so the splash and menu scenes already see this run's
        // save state.
        StartNewGameAfterTheStory();
        // Subscribed before the splash load, so the splash scene's own load is printed too.
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene loaded: " + scene.name);
        EngineLoop.LoadScene("splash");
        Console.WriteLine("version: " + GameObject.Find("Version").GetComponent<UnityEngine.UI.Text>().text);

        // Waits up to 30 seconds of simulated frames; the run goes on whether or not the menu was
        // reached.
        RunUntilScene("0Main_menu", 30f);
        Press(KeyCode.Return);
        // Confirming on the main menu can lead either straight into a level or to level selection,
        // so both count as done.
        RunUntil(() => IsLevel() || SceneManager.GetActiveScene().name == "1LevelsSelection", 10f);
        if (!IsLevel())
        {
            // Gives level selection one frame before its own Return press.
            EngineLoop.Step();
            Press(KeyCode.Return);
            RunUntil(IsLevel, 10f);
        }
        PlayLevel();
        foreach (Exception e in EngineLoop.Errors) Console.WriteLine("error: " + e.Message);
    }

    /// <summary>Once the last level is completed, the next run starts a new game.</summary>
    static void StartNewGameAfterTheStory()
    {
        SaveSystem save = ScriptableObject.CreateInstance<SaveSystem>();
        save.loadData(false);
        int lastWorld = Scenes.ScenesData.getLastWorldId();
        // Value 1 is LEVELS_COMPLETED_SP; unless the last level of the last world is completed,
        // the save is kept.
        if (!save.checkSavedData(lastWorld, Scenes.ScenesData.getLastLevelIdInWorld(lastWorld), 1)) return;
        Console.WriteLine("the story was finished: new game");
        save.deleteSaveFile();
    }

    /// <summary>
    /// A scene counts as a level when its name maps to a world id of zero or more.
    /// </summary>
    static bool IsLevel() { return Scenes.ScenesData.getActualWorldId(SceneManager.GetActiveScene().name) >= 0; }

    static void PlayLevel()
    {
        string level = SceneManager.GetActiveScene().name;
        EngineLoop.Step();
        Console.WriteLine("level name: " + GameObject.Find("LevelName").GetComponent<UnityEngine.UI.Text>().text);

        // Hold Right on the gamepad: the player's body is pushed.
        Input.SetAxis("Horizontal", 1f);
        EngineLoop.Run(0.5f);
        // Returning the axis to 0 keeps later frames from pushing the player further.
        Input.SetAxis("Horizontal", 0f);
        Console.WriteLine("player velocity: " + GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>().velocity);

        // One hard hit on the chair.
        GameObject chair = GameObject.Find("Chair");
        GameObject room = GameObject.FindGameObjectWithTag("Room");
        // Delivers a collision straight to the chair with relative velocity (12, 0); the Step and
        // half-second run that follow let the damage reach the room and UI text.
        chair.SendMessage("OnCollisionEnter2D", new Collision2D { collider = room.GetComponent<Collider2D>(), relativeVelocity = new Vector2(12f, 0f) });
        EngineLoop.Step();
        EngineLoop.Run(0.5f);
        Console.WriteLine("chair hp: " + chair.GetComponent<FurnitureProperties>().ActualHp + ", room integrity: " + room.GetComponent<RoomDamageHandler>().GetActualRoomIntegrity()
            + "%, damage slider: " + GameObject.Find("DamageText").GetComponent<UnityEngine.UI.Text>().text);

        // Pause, then resume.
        Press(KeyCode.Escape);
        IngameMenuController menu = GameObject.FindGameObjectWithTag("IngameMenu").GetComponent<IngameMenuController>();
        EngineLoop.Step();
        Console.WriteLine("paused: " + menu.paused + ", time scale " + Time.timeScale + ", menu shown " + menu.MenuCanvas.activeSelf);
        Press(KeyCode.Escape);
        EngineLoop.Step();
        Console.WriteLine("resumed: paused " + menu.paused + ", time scale " + Time.timeScale + ", menu shown " + menu.MenuCanvas.activeSelf);

        // The room reaches the exit, then Confirm.
        Collider2D exit = GameObject.FindGameObjectWithTag("Exit").GetComponent<Collider2D>();
        // Each ExitTrigger object receives the exit collider, as if the room had moved into it.
        foreach (GameObject trigger in GameObject.FindGameObjectsWithTag("ExitTrigger")) trigger.SendMessage("OnTriggerEnter2D", exit);
        EngineLoop.Run(0.2f);
        Console.WriteLine("in exit zone: " + MechanicsHelper.getObjectiveScript().IsInExitZone);
        Console.WriteLine("results: " + GameObject.Find("IntegrityText").GetComponent<UnityEngine.UI.Text>().text + ", " + GameObject.Find("PointsText").GetComponent<UnityEngine.UI.Text>().text);
        Press(KeyCode.Return);
        // The loading scene comes between the level and its successor, so both are excluded before
        // the wait ends.
        RunUntil(() => SceneManager.GetActiveScene().name != level && SceneManager.GetActiveScene().name != "3LoadingScene", 10f);

        int world = Scenes.ScenesData.getActualWorldId(level), id = Scenes.ScenesData.getActualLevelId(level);
        int nextWorld = Scenes.ScenesData.getNextWorldId(world, id), nextLevel = Scenes.ScenesData.getNextLevelId(world, id);
        // A new SaveSystem reads the file fresh, so the check reflects what was written to disk.
        SaveSystem readBack = ScriptableObject.CreateInstance<SaveSystem>();
        readBack.loadData(false);
        string next = Scenes.ScenesData.getSceneName(nextWorld, nextLevel);
        // Argument 1 means completed and 0 means unlocked; a next name of "-1" drops the unlock
        // part.
        Console.WriteLine("saved: " + level + " completed " + readBack.checkSavedData(world, id, 1)
            + (next == "-1" ? "" : ", " + next + " unlocked " + readBack.checkSavedData(nextWorld, nextLevel, 0)) + ", points " + readBack.getPoints());
    }

    /// <summary>Presses a key for one frame.</summary>
    public static void Press(KeyCode key)
    {
        Input.Press(key);
        EngineLoop.Step();
        // The key is held for exactly one frame.
        Input.Release(key);
    }

    /// <summary>Steps frames until the scene is loaded; false if it isn't within the time.</summary>
    public static bool RunUntilScene(string name, float seconds)
    {
        return RunUntil(() => SceneManager.GetActiveScene().name == name, seconds);
    }

    static bool RunUntil(Func<bool> done, float seconds)
    {
        // Steps at 1/60 s each, so a 10-second limit allows about 600 frames; a condition already
        // true costs no step.
        for (float t = 0f; t < seconds; t += 1f / 60f)
        {
            if (done()) return true;
            EngineLoop.Step();
        }
        Console.WriteLine("not reached in " + seconds + " s");
        // One last check after the final step, so a condition met on the last frame still returns
        // true.
        return done();
    }
}
