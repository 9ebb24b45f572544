using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the example does, with a save folder of its own.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly Host Host;

    protected GameTest()
    {
        Directory.CreateDirectory(DataPath);
        Host = new Host { DataPath = DataPath, Platform = RuntimePlatform.LinuxPlayer };
    }

    protected string SaveFile => Path.Combine(DataPath, "gamedata.dat");

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(DataPath, true);
    }
}
