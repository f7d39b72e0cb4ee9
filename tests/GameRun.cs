using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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

    static List<Tuple<FieldInfo, object, object[]>> s_FreshStatics;

    /// <summary>
    /// Puts the game's static fields back to what a newly started process has, since every test run
    /// shares one process: values as first read, collections with their first contents.
    /// </summary>
    static void FreshProcess()
    {
        if (s_FreshStatics == null)
        {
            s_FreshStatics = typeof(GameController).Assembly.GetTypes()
                .Where(t => !t.IsGenericTypeDefinition)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly)
                .Select(f => Tuple.Create(f, f.GetValue(null), Contents(f.GetValue(null))))
                .ToList();
            return;
        }
        foreach (Tuple<FieldInfo, object, object[]> fresh in s_FreshStatics)
        {
            if (fresh.Item2 is IList && fresh.Item3 != null)
            {
                ((IList)fresh.Item2).Clear();
                Array.ForEach(fresh.Item3, item => ((IList)fresh.Item2).Add(item));
            }
            else if (fresh.Item2 is IDictionary)
            {
                ((IDictionary)fresh.Item2).Clear();
                Array.ForEach(fresh.Item3, entry => ((IDictionary)fresh.Item2).Add(((DictionaryEntry)entry).Key, ((DictionaryEntry)entry).Value));
            }
            fresh.Item1.SetValue(null, fresh.Item2);
        }
    }

    static object[] Contents(object value)
    {
        if (value is IDictionary)
        {
            List<object> entries = new List<object>();
            for (IDictionaryEnumerator e = ((IDictionary)value).GetEnumerator(); e.MoveNext();)
            {
                entries.Add(e.Entry);
            }
            return entries.ToArray();
        }
        return value is IList && !(value is Array) ? ((IList)value).Cast<object>().ToArray() : null;
    }

    /// <summary>Boots scene 0 on this device, as a newly started process.</summary>
    public GameRun Start(bool offline = false)
    {
        FreshProcess();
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
