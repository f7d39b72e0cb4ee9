using System;
using System.IO;
using System.Text;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One player's device: a save folder, a backend folder (shared when given), and the host started on
/// them. Commands are the host's typed commands.
/// </summary>
public sealed class GameRun
{
    public readonly string Save;
    public readonly string Backend;

    public GameRun(string backend = null)
    {
        Save = NewFolder();
        Backend = backend ?? NewFolder();
    }

    public static string NewFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>Boots scene 0 on this device.</summary>
    public GameRun Start(bool offline = false)
    {
        HostGame.Boot(new HostSettings { SaveFolder = Save, BackendFolder = Backend, Offline = offline, Seed = 7 });
        Engine.LogToConsole = false;
        return this;
    }

    /// <summary>Boots, and runs frames until the loading screen has handed over to the given scene.</summary>
    public GameRun StartUntil(string scene, bool offline = false)
    {
        Start(offline);
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene.name == scene, 30), "scene " + scene + " never loaded");
        return this;
    }

    /// <summary>Boots a player who has passed both tutorials, and waits for the base.</summary>
    public GameRun StartAtBase(bool offline = false)
    {
        Start(offline);
        Engine.Frame();
        GameController.Data.TutorialIndex = 70;
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene.name == "Base", 30), "the base never loaded");
        Engine.Run(0.5f);
        return this;
    }

    /// <summary>Runs typed commands; a command the host refuses fails the test.</summary>
    public string Do(params string[] commands)
    {
        StringBuilder output = new StringBuilder();
        foreach (string command in commands)
        {
            string printed = HostGame.Run(command);
            Assert.False(printed.StartsWith("! "), command + ": " + printed);
            output.Append(printed);
        }
        return output.ToString();
    }

    public string Screen(string objectName = null)
    {
        return HostGame.Run(objectName == null ? "print" : "print " + objectName);
    }

    public string Log
    {
        get { return HostGame.Log.ToString(); }
    }
}
