using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in engine is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A clean engine and a fresh save folder for each test; a test fails if a game message threw.</summary>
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
}
