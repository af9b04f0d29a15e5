using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part. It registers the scenes, loads the first one and steps
/// frames, pressing keys and sending the physics messages a player's play would cause.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.WriteLine("save file: " + SaveControllerSingleton.SaveFilePath);
        Scenes.RegisterAll();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene loaded: " + scene.name);
        EngineLoop.LoadScene("splash");

        RunUntilScene("0Main_menu", 30f);
        Press(KeyCode.Return);
        RunUntilScene(Scenes.ScenesData.levels[0].spSceneName, 10f);
        EngineLoop.Step();
        Console.WriteLine("level text: " + GameObject.Find("LevelName").GetComponent<UnityEngine.UI.Text>().text);

        // Hold Right on the gamepad: the player's body is pushed.
        Input.SetAxis("Horizontal", 1f);
        EngineLoop.Run(0.5f);
        Input.SetAxis("Horizontal", 0f);
        Console.WriteLine("player velocity: " + GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>().velocity);

        // One hard hit on the chair.
        GameObject chair = GameObject.Find("Chair");
        GameObject room = GameObject.FindGameObjectWithTag("Room");
        chair.SendMessage("OnCollisionEnter2D", new Collision2D { collider = room.GetComponent<Collider2D>(), relativeVelocity = new Vector2(12f, 0f) });
        EngineLoop.Step();
        Console.WriteLine("chair hp: " + chair.GetComponent<FurnitureProperties>().ActualHp + ", room integrity: " + room.GetComponent<RoomDamageHandler>().GetActualRoomIntegrity() + "%");

        // The room reaches the exit, then Confirm.
        Collider2D exit = GameObject.FindGameObjectWithTag("Exit").GetComponent<Collider2D>();
        foreach (GameObject trigger in GameObject.FindGameObjectsWithTag("ExitTrigger")) trigger.SendMessage("OnTriggerEnter2D", exit);
        EngineLoop.Run(0.2f);
        Console.WriteLine("in exit zone: " + MechanicsHelper.getObjectiveScript().IsInExitZone);
        Press(KeyCode.Return);
        RunUntilScene(Scenes.ScenesData.levels[1].spSceneName, 10f);

        SaveSystem readBack = ScriptableObject.CreateInstance<SaveSystem>();
        readBack.loadData(false);
        Console.WriteLine("saved: W0L1 completed " + readBack.checkSavedData(0, 1, 1) + ", W0L2 unlocked " + readBack.checkSavedData(0, 2, 0) + ", points " + readBack.getPoints());
        foreach (Exception e in EngineLoop.Errors) Console.WriteLine("error: " + e.Message);
    }

    /// <summary>Presses a key for one frame.</summary>
    public static void Press(KeyCode key)
    {
        Input.Press(key);
        EngineLoop.Step();
        Input.Release(key);
    }

    /// <summary>Steps frames until the scene is loaded; false if it isn't within the time.</summary>
    public static bool RunUntilScene(string name, float seconds)
    {
        for (float t = 0f; t < seconds; t += 1f / 60f)
        {
            if (SceneManager.GetActiveScene().name == name) return true;
            EngineLoop.Step();
        }
        Console.WriteLine("did not reach " + name);
        return SceneManager.GetActiveScene().name == name;
    }
}
