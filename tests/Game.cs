// Test helper: starts the game as a fresh process would (static fields back to their first values,
// settings pointed at a folder of the test's own) and plays typed input through the example.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    public static string Folder { get; private set; }

    /// <summary>A new save folder, empty.</summary>
    public static string NewFolder() => Directory.CreateTempSubdirectory("game").FullName;

    /// <summary>Starts the player on that folder (a new one if null) at the scene given, and runs one frame.</summary>
    public static void Start(string folder = null, int scene = 1, string language = "English")
    {
        ResetStatics();
        Folder = folder ?? NewFolder();
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Folder, "save"));
        Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", Path.Combine(Folder, "cloud"));
        Environment.SetEnvironmentVariable("GAME_ROOM_DIR", Path.Combine(Folder, "room"));
        Environment.SetEnvironmentVariable("GAME_PLAYER", "Neo");
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
        Environment.SetEnvironmentVariable("GAME_AD_REWARD", null);
        Scenes.Register();
        Engine.Boot(scene);
        Engine.Frame();
    }

    static List<(FieldInfo field, object value)> firstValues;

    /// <summary>Every static field back to the value it had before the first start.</summary>
    static void ResetStatics()
    {
        if (firstValues == null)
        {
            firstValues = new List<(FieldInfo, object)>();
            foreach (Type t in new[] { typeof(Mission).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition))
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) firstValues.Add((f, Copy(f.GetValue(null))));
            }
        }
        foreach (var (f, v) in firstValues) f.SetValue(null, Copy(v));
    }

    static object Copy(object v) => v is ICollection && v.GetType().IsGenericType ? Activator.CreateInstance(v.GetType(), v) : v;

    /// <summary>Runs typed input lines (README) and returns what `show` prints at the end.</summary>
    public static string Play(string lines)
    {
        foreach (string line in lines.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            Program.Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
        return Program.Show();
    }

    /// <summary>Plays the running chat to its end: taps until no message is left, then the closing second.</summary>
    public static void FinishChat()
    {
        for (int i = 0; i < 40 && ShowTextScript.instance != null && ShowTextScript.instance.gameObject.activeInHierarchy; i++)
            Play("tap\nframes 70");
    }

    /// <summary>Starts the first story mission with a step for that task and plays it until that step is awaited
    /// (chats played through, earlier steps completed as their tasks would).</summary>
    public static Mission AwaitStep(string tag)
    {
        Mission mission = Mission.MissionList.First(m => m.Actions.Any(a => a.Contains(tag)));
        mission.StartMission();
        for (int i = 0; i < 20 && (Mission.CurrentActions == null || !Mission.CurrentActions.Contains(tag)); i++)
        {
            FinishChat();
            if (Mission.CurrentActions != null && !Mission.CurrentActions.Contains(tag))
                Mission.CurrentActions.ToList().ForEach(Mission.Next);
        }
        Assert.Contains(tag, Mission.CurrentActions);
        return mission;
    }

    public static GameObject Find(string name) => Engine.Find(name);
}
