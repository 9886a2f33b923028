using System;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads a scene through the player and runs its input commands, as a user types them.
public static class Harness
{
    static readonly string PrefsDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    // A fresh world (empty PlayerPrefs unless keepPrefs), then the scene and its first frame.
    public static void Load(string scene = "Game", bool keepPrefs = false)
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_DIR", PrefsDir);
        Host.Reset();
        if (!keepPrefs)
        {
            PlayerPrefs.DeleteAll();
        }
        // The game's UI cache lives for the whole process, as the Game scene loads once in a run.
        typeof(UIManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        SdkStandIn.Calls.Clear();
        SdkStandIn.AdAvailable = true;
        SdkStandIn.PayResult = false;
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        Host.LoadScene(scene);
        Host.Frames(1);
    }

    // Runs player commands; returns what they printed (Debug.Log lines too).
    public static string Run(params string[] lines)
    {
        StringBuilder sb = new StringBuilder();
        Action<string> old = Host.Log;
        Host.Log = s => sb.AppendLine(s);
        try
        {
            foreach (string l in lines)
            {
                Commands.Run(l);
            }
        }
        finally
        {
            Host.Log = old;
        }
        return sb.ToString();
    }
}
