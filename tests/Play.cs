using System;
using System.Collections.Generic;
using System.IO;
using StandIn;
using UnityEngine;

/// <summary>Runs the example's scenes as a player would: a fresh data folder, typed commands, the screen.</summary>
public static class Play
{
    public static string DataPath { get; private set; }
    public static readonly List<string> Log = new List<string>();
    static Play() => Engine.Output = new Recorder();

    /// <summary>Keeps the lines the game logs.</summary>
    sealed class Recorder : StringWriter
    {
        public override void WriteLine(string line) => Log.Add(line);
    }

    /// <summary>Loads a scene of the example; a new data folder unless keepData.</summary>
    public static void Load(string scene, bool keepData = false)
    {
        if (!keepData || DataPath == null)
        {
            DataPath = Path.Combine(Path.GetTempPath(), "pg-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        }
        Time.timeScale = 1f;
        AudioListener.pause = false;
        PauseMenu.GameIsPaused = false;
        Engine.Errors.Clear();
        Log.Clear();
        Scenes.Register();
        Engine.LoadScene(scene);
    }

    /// <summary>A new offline game in the game scene, as PlayOffline leaves it.</summary>
    public static void Offline(bool keepData = false)
    {
        WebPlayerData.online = false;
        Load(Scenes.Game, keepData);
        Do("wait 0.2");
    }

    public static void Do(params string[] commands)
    {
        foreach (var c in commands) Engine.Command(c);
    }

    public static T Find<T>(string path) => Engine.FindPath(path).GetComponent<T>();
    public static string Screen() => UnityEngine.Screen.Show();
}
