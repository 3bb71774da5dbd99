/*
 * Exercises the title scene's menus, offline play with saving, and online accounts against a
 * GameServerHost run in-process on a local port. Until steps the game in 0.03 s waits while
 * sleeping in real time, because server replies arrive outside the frame loop, and it fails after
 * 10 s. Register and LogIn type into the panels and wait for a message or the game scene. Server
 * publishes its address in GAME_SERVER_URL and resets WebPlayerData's integer data to zeros. On
 * disposal it stops the host, sets online back to false and deletes its photo folder. Statistics
 * are read from the pause menu's stats panel.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class TitleAndSaveTests
{
    /// <summary>
    /// The path prefix of every statistics row; the trailing space is part of the row names.
    /// </summary>
    const string Stat = "PauseMenu/StatsPanel/Background/StatField ";
    /// <summary>
    /// The twelve species whose counters a new offline game shows as zero.
    /// </summary>
    static readonly string[] Species = { "yeti", "fox", "deer", "dove", "spider", "giraffe", "tiger", "horse", "snake", "polarBear", "penguin", "cat" };

    static TMP_Text Msg(string panel) => Play.Find<TMP_Text>(panel + "/ErrorMessage");
    /// <summary>
    /// Opens the pause menu, then its Stats panel, and returns the screen text.
    /// </summary>
    static string StatsShown() { Play.Do("press Escape", "click PausePanel/Stats"); return Play.Screen(); }

    /// <summary>Runs frames until done, as the game waits on a server reply in real time.</summary>
    static void Until(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            // Real-time limit, so a reply that never arrives fails the case instead of hanging it.
            Assert.True(clock.ElapsedMilliseconds < 10000, "timed out");
            // Gives the server's threads real time between steps, since engine waits alone do not
            // pass wall-clock time.
            Thread.Sleep(2);
            Play.Do("wait 0.03");
        }
    }

    static void Fill(string panel, string user, string password, string button) =>
        Play.Do($"type {panel}/UsernameInput {user}", $"type {panel}/PasswordInput {password}", "click " + button);

    /// <summary>Registers an account from a new title screen and leaves the register panel open.</summary>
    static TMP_Text Register(string user, string password)
    {
        Play.Load(Scenes.Title);
        Play.Do("click OpenLogin", "click LogToReg");
        Fill("RegisterPanel", user, password, "Register");
        // Registration counts as answered once the message is no longer empty.
        Until(() => Msg("RegisterPanel").text != "");
        return Msg("RegisterPanel");
    }

    static void LogIn(string user, string password)
    {
        Play.Do("click OpenLogin");
        Fill("LoginPanel", user, password, "Login");
        // A log-in is settled either when the game scene opens or when the message changes from
        // its waiting text.
        Until(() => Engine.SceneName == Scenes.Game || Msg("LoginPanel").text != "Please wait...");
    }

    /// <summary>The server stand-in in-process, and the game's static login data as a new run has it.</summary>
    sealed class Server : IDisposable
    {
        static readonly string[] Fresh = WebPlayerData.intData.Keys.ToArray(); // taken before any log-in adds keys
        public readonly string Photos = Path.Combine(Path.GetTempPath(), "pg-tests", "server-" + Guid.NewGuid().ToString("N"));
        readonly WebApplication app;
        public Server()
        {
            // Port 0 lets the system pick a free port; app.Urls then holds the address actually
            // bound.
            app = GameServerHost.Start("http://127.0.0.1:0", Photos);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", app.Urls.First());
            // Every key known at class load is set back to 0, so no counts carry over from an
            // earlier log-in.
            WebPlayerData.intData = Fresh.ToDictionary(k => k, k => 0);
        }
        public void Dispose()
        {
            // Stops and disposes the host synchronously, so the next Server can start without this
            // one still running.
            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            WebPlayerData.online = false;
            // Deletes the folder recursively, together with any uploaded photos and JSON files.
            Directory.Delete(Photos, true);
        }
    }

    [Fact]
    public void TitleMenuOpensSwitchesAndClosesItsPanelsAndQuitEndsTheRun()
    {
        Play.Load(Scenes.Title);
        // No panel of the title menu is open at first.
        Assert.DoesNotContain("Panel/", Play.Screen());
        Play.Do("click OpenLogin");
        Assert.Contains("Canvas/LoginPanel/LogToReg/Text: Create an account", Play.Screen());
        Play.Do("click LogToReg");
        string screen = Play.Screen();
        Assert.Contains("Canvas/RegisterPanel/RegToLog/Text: Back to log in", screen);
        Assert.DoesNotContain("LoginPanel/", screen);
        Play.Do("click RegToLog");
        screen = Play.Screen();
        Assert.Contains("Canvas/LoginPanel/Login/Text: Log in", screen);
        Assert.DoesNotContain("RegisterPanel/", screen);
        // Escape closes the open register panel.
        Play.Do("click LogToReg", "press Escape");
        Assert.DoesNotContain("Panel/", Play.Screen());
        Assert.False(Engine.QuitRequested);
        // QuitGame asks the engine to quit rather than changing scene.
        Play.Do("click QuitGame");
        Assert.True(Engine.QuitRequested);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlayOfflineFillsTheLoadBarAndOpensTheGameScene()
    {
        Play.Load(Scenes.Title);
        Assert.DoesNotContain("LoadPanel", Play.Screen());
        Play.Do("click PlayOffline");
        // The load bar appears at 0.00 as soon as PlayOffline is clicked.
        Assert.Contains("Canvas/LoadPanel/Progress: [image Loading bar filled 0.00]", Play.Screen());
        var fills = new System.Collections.Generic.List<string>(); // while the title scene is still open
        // Samples the bar for at most 30 steps of 0.03 s, and only while the title scene is still
        // loaded.
        for (int i = 0; i < 30 && Engine.SceneName == Scenes.Title; i++, Play.Do("wait 0.03"))
            fills.Add(Regex.Match(Play.Screen(), @"LoadPanel/Progress: \[image Loading bar filled (0\.\d\d)\]").Groups[1].Value);
        // An empty match means the bar had gone from the screen, so at least one sample must show
        // a partly filled bar.
        Assert.Contains(fills, f => f is not ("" or "0.00"));
        Play.Do("wait 0.2");
        Assert.Equal(Scenes.Game, Engine.SceneName);
        Assert.Contains("Player/HUD/Money: 0", Play.Screen());
        // Playing offline leaves the online flag false.
        Assert.False(WebPlayerData.online);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NewOfflineGameShowsZeroForEverySpeciesAndStartsAgainAfterSavingWithNoAnimal()
    {
        Play.Offline();
        string screen = StatsShown();
        foreach (var s in Species) Assert.Contains($"{Stat}({s})/{s}Value: 0", screen);
        // Quitting from the pause menu returns to the title screen.
        Play.Do("click StatsPanel/Close", "click PausePanel/Quit");
        Assert.Equal(Scenes.Title, Engine.SceneName);
        // A new offline start after quitting still shows the cat at zero, since no animal was
        // photographed.
        Play.Do("click PlayOffline", "wait 0.3");
        Assert.Equal(Scenes.Game, Engine.SceneName);
        Assert.Contains($"{Stat}(cat)/catValue: 0", StatsShown());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OfflineSaveAndQuitFromThePauseMenuComesBackOnTheNextOfflineStart()
    {
        Play.Offline();
        Play.SnapTheFox();
        // Money is set directly so both purchases at the laptop can be paid for.
        Play.Album.Money = 500;
        Play.Do("hold W 1", "press E", "click Clock/Buy", "click PhotoGrid/Photo(Clone)/Sell", "click CameraRoll/Buy", "press Escape",
            "mouse 1", "mouse 0", "wait 1.5", "mouse 1", "press Escape");
        // Records the position just before quitting; the next offline start must restore it
        // exactly.
        var at = Play.Player.position;
        Play.Do("click PausePanel/Quit");
        Assert.Equal(Scenes.Title, Engine.SceneName);
        // The offline save is written to saves/offline/save.txt under the run's data folder.
        Assert.True(File.Exists(Path.Combine(Play.DataPath, "saves", "offline", "save.txt")));

        Play.Do("click PlayOffline", "wait 0.3");
        Assert.Equal(Scenes.Game, Engine.SceneName);
        Assert.Equal(at, Play.Player.position);
        string screen = Play.Screen();
        Assert.Contains("Player/HUD/Money: 30", screen);
        Assert.Contains("Player/HUD/Capacity: 3", screen);
        Assert.Contains("Player/HUD/Clock: [image clock]", screen);
        // The sold fox photo is gone; only the later shot remains, and its file is still on disk.
        var photo = Assert.Single(Play.Album.photos);
        Assert.True(File.Exists(photo.fileName));
        screen = StatsShown();
        // Total money shows the 80 from the sale, not the spending, and both shots count as taken.
        foreach (var (field, value) in new[] { ("(totalmoney)/TotalMoneyValue", 80), ("(totalphotos)/TotalPhotosValue", 2),
            ("(totalSold)/TotalSoldValue", 1), ("(timesLaptopOpened)/timesLaptopOpenedValue", 1), ("(fox)/foxValue", 1), ("(yeti)/yetiValue", 0) })
            Assert.Contains(Stat + field + ": " + value, screen);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RegisterAndLogInOnlineAnswerInColourAndANewAccountStartsTheGame()
    {
        // The using declaration disposes the server when the method ends, even if an assertion
        // fails.
        using var server = new Server();
        var message = Register("ann", "secret");
        // Success is shown in green, and a repeated registration of the same name in red.
        Assert.Equal(("Account created, you can log in now", Color.green), (message.text, message.color));
        Play.Do("click Register");
        Until(() => message.text != "");
        Assert.Equal(("Username is already taken", Color.red), (message.text, message.color));

        Play.Do("click RegToLog");
        LogIn("ann", "wrong");
        Assert.Equal(("Wrong password", Color.red), (Msg("LoginPanel").text, Msg("LoginPanel").color));
        Assert.Equal(Scenes.Title, Engine.SceneName);
        LogIn("ann", "secret"); // a new account's reply has no unlocks (no mythicalUnlock)
        Assert.Equal(Scenes.Game, Engine.SceneName);
        // A new account starts at the same spawn point as a new offline game.
        Assert.Equal(new Vector3(1048, 97, 940), Play.Player.position);
        Play.Do("wait 0.2");
        // After 0.2 s the game counts itself as online.
        Assert.True(WebPlayerData.online);
        Assert.Contains("Player/HUD/Money: 0", Play.Screen());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PhotoUploadedOnlineIsSoldAndTheSaveComesBackOnTheNextLogin()
    {
        using var server = new Server();
        Register("bo", "pw");
        Play.Do("click RegToLog");
        LogIn("bo", "pw");
        Play.Do("wait 0.2");
        Play.SnapTheFox();
        // The upload is made from the laptop's photo grid and is confirmed in the log with the
        // reply's text.
        Play.Do("hold W 1", "press E", "click PhotoGrid/Photo(Clone)/Upload");
        Until(() => Play.Log.Contains("success;Photo uploaded"));
        Assert.DoesNotContain("Photo(Clone)", Play.Screen());
        // The server stores one JSON file holding the photo's score of 80 as a string, and one PNG
        // image.
        Assert.Contains("\"score\":\"80\"", File.ReadAllText(Directory.GetFiles(server.Photos, "*.json").Single()));
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(Directory.GetFiles(server.Photos, "*.png").Single())[..4]);

        Play.Do("click CameraRoll/Buy", "press Escape");
        // Starting from 0, a balance of 30 after the upload and the camera roll means the upload
        // paid the photo's 80 and the roll took 50.
        Assert.Contains("Player/HUD/Money: 30", Play.Screen());
        Play.Do("press Escape");
        // The next log-in is expected to place the player at the whole-number parts of a point 2
        // units above where it quit.
        var at = Play.Player.position + new Vector3(0, 2, 0);
        Play.Do("click PausePanel/Quit");
        Until(() => Engine.SceneName == Scenes.Title);
        LogIn("bo", "pw");
        Assert.Equal(new Vector3((int)at.x, (int)at.y, (int)at.z), Play.Player.position);
        Play.Do("wait 0.2");
        Assert.Contains("Player/HUD/Money: 30", Play.Screen());
        Assert.Contains("Player/HUD/Capacity: 4", Play.Screen());
        string screen = StatsShown();
        // Only one photo was taken on this account, and the upload counts as one sale worth 80.
        foreach (var (field, value) in new[] { ("(totalmoney)/TotalMoneyValue", 80), ("(totalphotos)/TotalPhotosValue", 1),
            ("(totalSold)/TotalSoldValue", 1), ("(fox)/foxValue", 1), ("(yeti)/yetiValue", 0) })
            Assert.Contains(Stat + field + ": " + value, screen);
        Assert.Empty(Engine.Errors);
    }
}
