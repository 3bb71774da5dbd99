/*
 * Plays the example's game scene through Play, using typed input commands, and checks positions,
 * screen text, the photo album, files on disk and logged statistics. Each case starts a fresh
 * offline game with Play.Offline, so it begins at (1048, 97, 940) with a new data folder. The
 * walking distances below use 4 units per second, derived from one second of W reaching z 944.
 * Probe records extremes on every LateUpdate, so crouch and jump heights can be read after a
 * command has returned. Every case ends requiring no engine errors.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The player's own jobs in the example's game scene: moving, looking, the camera, photos,
/// the inventory, the pause menu, the help screen and the statistics.</summary>
[Collection("engine")]
public class PlayerTests
{
    /// <summary>Records the lowest local height of a camera and the highest height of the player.</summary>
    sealed class Probe : MonoBehaviour
    {
        public Transform eye;
        /// <summary>
        /// Both start far outside any real height, so the first LateUpdate replaces them.
        /// </summary>
        public float low = 1e9f, high = -1e9f;
        /// <summary>
        /// high reads the player's own world height, because the Probe sits on the player. low
        /// reads the watched camera's local height.
        /// </summary>
        void LateUpdate() => (low, high) = (Mathf.Min(low, eye.localPosition.y), Mathf.Max(high, transform.position.y));
    }

    /// <summary>
    /// Attaches a new Probe to the player on each call, so every case gets fresh extremes.
    /// </summary>
    static Probe Watch(string eye) { var p = Play.Player.gameObject.AddComponent<Probe>(); p.eye = Engine.FindPath(eye).transform; return p; }

    [Fact]
    public void WalkSprintCrouchAndJumpOnTheGround()
    {
        Play.Offline();
        var p = Play.Player;
        var probe = Watch("Player/MainCamera");
        // One second of W at 4 units per second moves z from 940 to 944.
        Play.Do("hold W 1");
        Assert.Equal("(1048.00, 97.00, 944.00)", p.position.ToString());
        // One second back returns to 940. Half a second at 8 per second reaches 944 again.
        Play.Do("hold S 1", "hold LeftShift+W 0.5"); // back, then sprinting at twice the speed
        Assert.Equal(944f, p.position.z, 2);
        // Thirty per cent of 4 is 1.2 per second, so one second of S from 944 ends at 942.8.
        Play.Do("hold LeftControl+S 1", "wait 0.1"); // crouched: 30% of the speed, the eye 0.4 lower
        Assert.Equal(942.8f, p.position.z, 2);
        // The eye's standing local height is 0.6, as the next check shows, so the crouched low is
        // 0.6 - 0.4 = 0.2.
        Assert.Equal(0.2f, probe.low, 2);
        // After the keys are released and 0.1 s has passed, the camera is back at its standing
        // height.
        Assert.Equal(0.6f, Camera.main.transform.localPosition.y, 2);
        // The 1.5 s wait covers the rise and the fall, so the player is back at y 97.
        Play.Do("press Space", "wait 1.5");
        Assert.InRange(probe.high - 97f, 0.85f, 1.05f); // jumpHeight 1 under gravity -9.81
        Assert.Equal(97f, p.position.y, 2);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NoSprintBackwardsOrWithTheCameraUpNoJumpCrouchedOrInTheAir()
    {
        Play.Offline();
        var p = Play.Player;
        var probe = Watch("Player/MainCamera");
        // Shift with S does not sprint: one second backwards at 4 per second takes z from 940 to
        // 936.
        Play.Do("hold LeftShift+S 1");
        Assert.Equal(936f, p.position.z, 2);
        // With the camera raised, one second of Shift+W covers only 1.2, from 936 to 937.2, so
        // raising the camera cancels the sprint.
        Play.Do("mouse 1", "hold LeftShift+W 1", "mouse 1");
        Assert.Equal(937.2f, p.position.z, 2);
        // With crouch held, Space does not lift the player, so the highest point stays at the
        // ground height of 97.
        Play.Do("hold LeftControl+Space 0.5", "wait 0.5");
        Assert.Equal(97f, probe.high, 2);
        // The second Space comes 0.3 s into the jump, while airborne. A peak still within one
        // jump's range shows it added nothing.
        Play.Do("press Space", "wait 0.3", "press Space", "wait 1.5");
        Assert.InRange(probe.high - 97f, 0.85f, 1.05f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LookTurnsTheWalkAndThePhotoIsTakenFromTheEye()
    {
        Play.Offline();
        // Starting at (1048, 940), W then moves 4 units east to x 1052, and the eye sits at 97 +
        // 0.6.
        Play.Do("axis Mouse X 0.9 1", "hold W 1"); // 90° right: forward is east
        Assert.Contains("camera at (1052.00, 97.60, 940.00) facing (1.00, 0.00,", Play.Screen());
        Engine.FixedDeltaTime = 0.2f; // frames of 0.1 s or more are hitches: no turn
        // The finally block restores the 1/30 s step even if the command throws, so later cases
        // run at the normal rate.
        try { Play.Do("axis Mouse X 0.9 1"); } finally { Engine.FixedDeltaTime = 1f / 30f; }
        Assert.Contains("facing (1.00, 0.00,", Play.Screen());
        var probe = Watch("Player/PhotoCamera");
        Play.Do("hold LeftControl 0.5", "wait 0.1");
        // The photo camera drops to the same crouched local height of 0.2 as the main camera.
        Assert.Equal(0.2f, probe.low, 2);
        // The score camera shares the main camera's world position, so scoring rays start from the
        // player's view.
        Assert.Equal(Camera.main.transform.position, Engine.FindPath("Player/ScoreCamera").transform.position);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CameraRaisesZoomsWithinTheUpgradeAndFlashesOnlyAfterTheFlashUpgrade()
    {
        Play.Offline();
        // Raising the camera swaps the HUD for the camera overlay, which shows zoom and the
        // remaining capacity of 2.
        Play.Do("mouse 1");
        string s = Play.Screen();
        Assert.Contains("Player/CameraOverlay/Zoom: 1.0x", s);
        Assert.Contains("Player/CameraOverlay/Capacity: 2", s);
        Assert.DoesNotContain("Player/HUD/", s);
        Play.Do("scroll 5", "press F"); // no zoom beyond 1x and no flash before the upgrades
        s = Play.Screen();
        Assert.Contains("Zoom: 1.0x", s);
        Assert.Contains("Flash: OFF", s);

        var upgrades = Play.Find<playerUpgrades>("Player");
        (upgrades.ZoomAmount, upgrades.Flash) = (2f, true);
        Play.Do("scroll 5", "wait 1", "press F");
        s = Play.Screen();
        Assert.Contains("Zoom: 2.0x", s);
        Assert.Contains("Flash: ON", s);
        // At 2x zoom the field of view is 30, half of the 60 read after the camera is lowered.
        Assert.Equal(30f, Camera.main.fieldOfView, 0);
        Play.Do("mouse 0", "wait 0.2"); // the flash leads the shutter by flashTime
        // 0.2 s after the click the flash light is on and the shutter canvas is not yet shown.
        var flash = Play.Find<Light>("Player/Flashlight");
        Assert.True(flash.enabled);
        Assert.False(Play.Find<Canvas>("Player/Shutter").enabled);
        Play.Do("wait 1");
        // A second later the stored photo is marked as flashed and the light is off again.
        Assert.True(Play.Album.photos.Single().flash);
        Assert.False(flash.enabled);

        // Scrolling back to 1x comes first, then the camera is lowered and F is pressed while it
        // is down.
        Play.Do("scroll -1", "mouse 1", "press F");
        s = Play.Screen();
        // One of the two slots was used by the flashed photo.
        Assert.Contains("Player/HUD/Capacity: 1", s);
        Assert.DoesNotContain("CameraOverlay", s);
        Assert.Equal(60f, Camera.main.fieldOfView);
        Play.Do("mouse 1"); // F with the camera down changed nothing
        Assert.Contains("Flash: ON", Play.Screen());
        Assert.Contains("Zoom: 1.0x", Play.Screen());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PhotoOfTheFoxScoresAndIsSavedAsPngAndAFullRollRefusesMore()
    {
        Play.Offline();
        // Mouse Y at -0.9 for a second tilts the view down before the first shot.
        Play.Do("mouse 1", "axis Mouse Y -0.9 1");
        Play.Shutter(); // straight down at the ground: no animal
        // The shot without an animal still uses up one of the two slots.
        Assert.Contains("Player/CameraOverlay/Capacity: 1", Play.Screen());
        // Undoes the tilt and lowers the camera, because SnapTheFox raises it itself.
        Play.Do("axis Mouse Y 0.9 1", "mouse 1");
        Play.SnapTheFox();
        var photos = Play.Album.photos;
        // The empty shot comes first. The fox scores 100 × (0.3 + 0.5) = 80.
        Assert.Equal(new[] { (0, 0), (80, 1) }, photos.Select(x => (x.score, x.quality)));
        // quality 1 (x0.3) of base 100, centred (+50)
        foreach (var x in photos)
        {
            // Each photo file sits directly in the Photos folder under the run's data path.
            Assert.Equal(Path.Combine(Play.DataPath, "Photos"), Path.GetDirectoryName(Path.GetFullPath(x.fileName)));
            // Folding the first four bytes big-endian gives 0x89, 'P', 'N', 'G', the start of the
            // PNG signature.
            Assert.Equal(0x89504E47u, File.ReadAllBytes(x.fileName).Take(4).Aggregate(0u, (a, b) => a << 8 | b)); // PNG
        }
        Play.Do("mouse 1");
        Assert.Contains("Player/CameraOverlay/Capacity: 0", Play.Screen());
        // On an empty roll the shutter adds no photo and never shows the shutter canvas.
        Play.Shutter();
        Assert.Equal(2, photos.Count);
        Assert.False(Play.Find<Canvas>("Player/Shutter").enabled);

        Play.Do("press Escape", "press Escape", "click PausePanel/Stats");
        string s = Play.Screen();
        // Only the fox shot counts towards the fox, while both shots count as photos taken, and
        // the best score is the fox's 80.
        Assert.Contains("(fox)/foxValue: 1", s);
        Assert.Contains("(totalphotos)/TotalPhotosValue: 2", s);
        Assert.Contains("(highscorePhoto)/HighScorePhotoValue: 80", s);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShutterHoldsOtherInputAndTheNextShotWaitsASecond()
    {
        Play.Offline();
        // Sleeps until 10 ms past the next whole second of the system clock.
        System.Threading.Thread.Sleep(1010 - System.DateTime.Now.Millisecond); // both shots fall in the new second
        // Escape is pressed while the shutter is showing.
        Play.Do("mouse 1", "mouse 0", "press Escape");
        Assert.True(Play.Find<Canvas>("Player/Shutter").enabled);
        // The photo is stored within 0.8 s, while Look stays enabled.
        Play.Do("wait 0.8");
        Assert.Single(Play.Album.photos);
        Assert.Contains("Player/CameraOverlay/Capacity: 1", Play.Screen()); // Escape was not taken: the camera is still up
        Assert.True(Play.Find<Look>("Player").enabled);
        // This click comes 0.8 s after the first shot, before the camera is ready again, so no
        // photo is added.
        Play.Do("mouse 0", "wait 0.9");
        Assert.Single(Play.Album.photos);
        // At 1.9 s after the first click, the delay Play.Shutter also waits, the second shot is
        // taken.
        Play.Do("wait 0.2", "mouse 0", "wait 0.9");
        // Two distinct existing files show the two shots did not share a file name.
        Assert.Equal(2, Play.Album.photos.Select(p => p.fileName).Where(File.Exists).Distinct().Count()); // a file each
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void InventoryShowsTheThumbnailsAndDeletesAPhotoFromAlbumAndDisk()
    {
        Play.Offline();
        Play.Do("mouse 1");
        Play.Shutter();
        Play.Do("press I"); // not while the camera is up
        Assert.DoesNotContain("Player/Inventory", Play.Screen());
        Play.Do("mouse 1", "press I", "press I", "press I", "mouse 1"); // open, closed, open again
        string s = Play.Screen();
        // Exactly one thumbnail frame is listed, and it carries an image.
        Assert.Single(s.Split('\n'), l => l.StartsWith("Player/Inventory/ScrollView/Content/Frame(Clone)/Photo: [image"));
        Assert.DoesNotContain("CameraOverlay", s);
        // The cursor is free while the inventory is open.
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        string file = Play.Album.photos[0].fileName;
        // Delete removes the photo from the album, its file from disk and its frame from the
        // screen.
        Play.Do("click Frame(Clone)/Delete");
        Assert.Empty(Play.Album.photos);
        Assert.False(File.Exists(file));
        Assert.DoesNotContain("Frame(Clone)", Play.Screen());
        Play.Do("press Escape");
        Assert.DoesNotContain("Player/Inventory", Play.Screen());
        // Closing the inventory with Escape locks the cursor again.
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PauseFreezesTheGameShowsStatisticsAndSettingsAndResumes()
    {
        Play.Offline();
        var p = Play.Player;
        Play.Do("press Escape");
        string s = Play.Screen();
        Assert.Contains("Player/PauseMenu/PausePanel/Resume/Text: Resume", s);
        Assert.DoesNotContain("Player/HUD", s);
        // Pausing stops time, frees and shows the cursor, and pauses audio.
        Assert.Equal((0f, CursorLockMode.None, true, true), (Time.timeScale, Cursor.lockState, Cursor.visible, AudioListener.pause));
        // While paused, walking, raising the camera and opening the inventory do nothing: z stays
        // at 940.
        Play.Do("hold W 1", "mouse 1", "press I");
        Assert.Equal(940f, p.position.z);
        Assert.DoesNotContain("CameraOverlay", Play.Screen());
        Assert.DoesNotContain("Inventory", Play.Screen());

        // The stats panel replaces the pause panel, and no photos have been taken yet.
        Play.Do("click PausePanel/Stats");
        s = Play.Screen();
        Assert.Contains("(totalphotos)/TotalPhotosValue: 0", s);
        Assert.DoesNotContain("PausePanel", s);
        // The value is set on the sensitivity slider from the settings panel.
        Play.Do("press Escape", "click PausePanel/Settings", "set SettingsPanel/MouseSensitivity 270");
        Assert.Contains("SettingsPanel/MouseSensitivity/Value: 270", Play.Screen());
        Play.Do("click SettingsPanel/Close", "click PausePanel/Resume");
        // Resume restores time, the cursor lock and audio.
        Assert.Equal((1f, CursorLockMode.Locked, false), (Time.timeScale, Cursor.lockState, AudioListener.pause));
        Assert.Contains("Player/HUD/Capacity: 2", Play.Screen());
        Play.Do("axis Mouse X 1 1"); // 270° a second: facing west
        Assert.Contains("facing (-1.00, 0.00,", Play.Screen());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HelpOpensWithHAndTabShowsTheNextTabWrappingAround()
    {
        Play.Offline();
        var p = Play.Player;
        // Takes the third path segment of each HelpScreen line, the shown tab's name, and joins
        // them with commas. The result is empty when the help screen is hidden.
        string Tabs() => string.Join(",", Play.Screen().Split('\n').Where(l => l.StartsWith("Player/HelpScreen/")).Select(l => l.Split('/', ':')[2]));
        // While help is open, walking is blocked, so z stays at 940.
        Play.Do("press H", "hold W 0.5");
        Assert.Equal("Moving", Tabs());
        Assert.Equal(940f, p.position.z);
        Play.Do("press Tab");
        Assert.Equal("Camera", Tabs());
        // From Camera two presses land back on Moving, so the tabs cycle through three.
        Play.Do("press Tab", "press Tab");
        Assert.Equal("Moving", Tabs());
        Play.Do("press Tab", "press H");
        Assert.Equal("", Tabs());
        // Reopening shows Camera, the tab that was current when help closed.
        Play.Do("press H");
        Assert.Equal("Camera", Tabs());
        // Escape closes help without pausing, and half a second of W then moves 2 units.
        Play.Do("press Escape", "hold W 0.5");
        Assert.Equal("", Tabs());
        Assert.Equal(942f, p.position.z, 2);
        Assert.False(PauseMenu.GameIsPaused);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StatisticsTotalPhotosTakenSoldDeletedAndOpensAndPeriodLogsThem()
    {
        Play.Offline();
        Play.Do("mouse 1");
        Play.Shutter();
        // The first photo is deleted from the inventory, then a second one is taken.
        Play.Do("mouse 1", "press I", "click Frame(Clone)/Delete", "press Escape", "mouse 1");
        Play.Shutter();
        // One second forward brings the player to the laptop, which E opens.
        Play.Do("mouse 1", "hold W 1", "press E"); // to the laptop
        Assert.Contains("Photo(Clone)/Sell/Text: Sell", Play.Screen());
        int score = Play.Album.photos[0].score;
        // The remaining photo is sold, the laptop is closed, and Period writes the statistics to
        // the log.
        Play.Do("click Photo(Clone)/Sell", "press Escape", "press Period");
        // Each value is logged on the line after its label; the last occurrence is used.
        string Logged(string label) => Play.Log[Play.Log.LastIndexOf(label) + 1];
        Assert.Equal("2", Logged("Photos taken:"));
        Assert.Equal("1", Logged("Photos sold:"));
        Assert.Equal("1", Logged("Photos deleted:"));
        // The money earned equals the score of the one photo sold.
        Assert.Equal(score.ToString(), Logged("Money earned:"));
        Assert.Equal("1", Logged("Number of times laptop opened:"));
        Assert.Equal("1", Logged("Number of times inventory opened:"));
        Assert.Empty(Engine.Errors);
    }
}
