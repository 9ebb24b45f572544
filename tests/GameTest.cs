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

    /// <summary>Runs the player's commands as the example reads them; returns what the last one printed.</summary>
    protected string Do(params string[] commands)
    {
        string output = "";
        foreach (var c in commands) output = Host.Execute(c);
        return output;
    }

    protected string Show() => Host.Show();

    protected static string Scenes => string.Join(",", Engine.LoadedScenes);

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(DataPath, true);
    }
}
