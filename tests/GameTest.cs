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

    readonly TextWriter console = Console.Out;
    /// <summary>What the game printed (logs, addresses it opened, what it shared).</summary>
    protected readonly StringWriter Printed = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(Printed);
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

    /// <summary>Starts the game, lets the test set the saved state up, then opens the scene.</summary>
    protected void StartOn(string scene, Action setUp)
    {
        Host.Start(null);
        setUp();
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Engine.RunFrame();
        Engine.RunFrame();
    }

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
        Directory.Delete(DataPath, true);
    }
}
