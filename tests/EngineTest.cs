using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in engine is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A clean engine and a fresh save folder for each test; a test fails if a game message threw.
/// Also what many tests do to a level: load it with extra objects, find the room, reach the exit.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = saveFolder;
    }

    public void Dispose()
    {
        List<Exception> errors = new List<Exception>(EngineLoop.Errors);
        EngineLoop.Reset();
        if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
        Assert.Empty(errors);
    }

    /// <summary>Loads the example's level with extra objects made with the scene, then runs it for a while.</summary>
    protected static void LoadLevel(Action extra = null, float seconds = 0.6f, string scene = "W0L1")
    {
        Scenes.RegisterAll();
        NXInputModule.method = InputMethod.GAMEPAD;
        EngineLoop.RegisterScene(scene, () => { Scenes.Level(); if (extra != null) extra(); });
        EngineLoop.LoadScene(scene);
        EngineLoop.Run(seconds);
    }

    protected static GameObject Room() { return GameObject.FindGameObjectWithTag("Room"); }
    protected static Collider2D RoomCollider() { return Room().GetComponent<Collider2D>(); }

    /// <summary>The co-op partner: a second player, Joe.</summary>
    protected static GameObject Joe()
    {
        GameObject joe = Scenes.Make("Joe", "Player");
        joe.AddComponent<Rigidbody2D>().drag = 2f;
        joe.AddComponent<BoxCollider2D>();
        PlayerMovement movement = joe.AddComponent<PlayerMovement>();
        movement.MovementSpeed = 20f;
        movement.Player = Scenes.PlayerControls[1];
        joe.AddComponent<PlayerIdentification>().playerType = PlayerColorEnum.JOE;
        return joe;
    }

    /// <summary>The room's exit triggers enter the exit.</summary>
    protected static void EnterExit()
    {
        Collider2D exit = GameObject.FindGameObjectWithTag("Exit").GetComponent<Collider2D>();
        foreach (GameObject trigger in GameObject.FindGameObjectsWithTag("ExitTrigger")) trigger.SendMessage("OnTriggerEnter2D", exit);
        EngineLoop.Run(0.1f);
    }

    protected static GameObject UI(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }
}
