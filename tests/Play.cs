using System;
using System.Collections.Generic;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.AI;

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

    /// <summary>The static state a new run starts with, and a new data folder unless keepData.</summary>
    public static void Reset(bool keepData = false)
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
    }

    /// <summary>Loads a scene of the example; a new data folder unless keepData.</summary>
    public static void Load(string scene, bool keepData = false)
    {
        Reset(keepData);
        Scenes.Register();
        Engine.LoadScene(scene);
    }

    /// <summary>A new offline game in the scene after wait seconds (PlayOffline leaves the game scene so after 0.2 s).</summary>
    public static void Offline(string scene = Scenes.Game, float wait = 0.2f, bool keepData = false)
    {
        WebPlayerData.online = false;
        Load(scene, keepData);
        if (wait > 0) Do("wait " + wait);
    }

    public static void Do(params string[] commands)
    {
        foreach (var c in commands) Engine.Command(c);
    }

    public static T Find<T>(string path) => Engine.FindPath(path).GetComponent<T>();
    public static string Screen() => UnityEngine.Screen.Show();

    public static Transform Player => GameObject.Find("Player").transform;
    public static PhotoAlbum Album => Find<PhotoTakerNew>("Player/PhotoCamera").GetCamAlbum();

    /// <summary>Stands the player on the ground at (x, z), facing yaw degrees from north.</summary>
    public static void At(float x, float z, float yaw = 0) =>
        (Player.position, Player.rotation) = (new Vector3(x, 97, z), Quaternion.Euler(0, yaw, 0));

    /// <summary>Presses the shutter of the raised camera and waits until the camera is ready again.</summary>
    public static void Shutter() => Do("mouse 0", "wait 1.9");

    /// <summary>Photographs the fox, held still, from 21 units south of it (score 80 each), raising the
    /// camera and lowering it again, then stands the player back where it was.</summary>
    public static void SnapTheFox(int photos = 1)
    {
        var fox = GameObject.Find("Fox");
        fox.GetComponent<Fox>().enabled = fox.GetComponent<NavMeshAgent>().enabled = false;
        var (at, facing) = (Player.position, Player.rotation);
        At(fox.transform.position.x, fox.transform.position.z - 21);
        Do("wait 0.1", "mouse 1");
        for (int i = 0; i < photos; i++) Shutter();
        Do("mouse 1");
        (Player.position, Player.rotation) = (at, facing);
    }
}
