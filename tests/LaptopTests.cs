/*
 * Plays the game end to end through Play: each test starts offline play, places the player with
 * Play.At, sends key, mouse, click and hover commands, and reads the result back from the text
 * screen or from game components. The helpers turn screen lines into values, so most asserts
 * compare short strings or counts. Every test ends by checking that Engine.Errors stayed empty.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The laptop, its shop and area unlocks, the teleporters, door, lamp and note.</summary>
[Collection("engine")]
public class LaptopTests
{
    /// <summary>
    /// Each prefix ends in a slash so that a child name can be appended directly, as in Grid +
    /// "Sell"; Grid.TrimEnd('/') names the first photo entry itself.
    /// </summary>
    const string Grid = "PhotoGrid/Photo(Clone)/", Shop = "UpgradesPage/", Areas = "AreasPage/";
    /// <summary>
    /// Whether this canvas is enabled is how the tests tell that the laptop is open.
    /// </summary>
    static Canvas LaptopUI => Play.Find<Canvas>("Player/Laptop");

    /// <summary>Walks from the village up to the laptop and opens it.</summary>
    static void OpenLaptop()
    {
        Play.At(1048, 940);
        // Walking forward for one second from that spot must bring the laptop into view so that E
        // opens it; otherwise the assert fails the calling test.
        Play.Do("hold W 1", "press E");
        Assert.True(LaptopUI.enabled);
    }

    /// <summary>The text the screen shows at the end of a path, or null.</summary>
    static string Shown(string path) =>
        Play.Screen().Split('\n').FirstOrDefault(l => l.Contains(path + ": "))?.Split(": ", 2)[1].Trim();

    /// <summary>
    /// The message shows the actual position when the 0.05 tolerance is missed.
    /// </summary>
    static void Near(Vector3 at) => Assert.True(Vector3.Distance(at, Play.Player.position) < 0.05f, Play.Player.position.ToString());

    /// <summary>
    /// Splitting on the marker gives one more piece than there are markers, so a screen with two
    /// raw images gives 3 pieces and the result is 2; a raw image without a texture prints no
    /// marker and is not counted.
    /// </summary>
    static int Pictures() => Play.Screen().Split("[picture").Length - 1;

    [Fact]
    public void LaptopOpensWhenLookedAtThenDeletesSellsAndSellsAll()
    {
        Play.Offline();
        Play.SnapTheFox(2);
        var photos = Play.Album.photos.ToList();
        // Both fox snaps score 80, and the later money checks rely on this: selling one gives 80
        // and selling two more gives 160.
        Assert.Equal(new[] { 80, 80 }, photos.Select(p => p.score));
        // The player has not yet walked up to the laptop, so E opens nothing.
        Play.Do("press E");
        Assert.False(LaptopUI.enabled);
        Play.Do("hold W 1");
        Assert.Equal("[image laptop icon]", Shown("Player/HUD/Prompter/Icon"));
        // Turning away removes the prompt icon, and E then does nothing; the next line turns back.
        Play.Do("axis Mouse X 3 0.3", "press E");
        Assert.Null(Shown("Prompter/Icon"));
        Assert.False(LaptopUI.enabled);
        Play.Do("axis Mouse X -3 0.3", "press I", "press E");
        Assert.False(LaptopUI.enabled); // not over the inventory
        Play.Do("press I", "press E");
        Assert.True(LaptopUI.enabled);
        Assert.Equal(2, Pictures());
        // The money display is hidden while the laptop is open.
        Assert.Null(Shown("HUD/Money"));

        // The texture is kept to check after the sale; it is compared with == rather than
        // Assert.Null because UnityEngine.Object's == also treats a destroyed object as null while
        // the reference stays set.
        var shown = Play.Find<UnityEngine.UI.RawImage>(Grid.TrimEnd('/')).texture;
        Play.Do("click " + Grid + "Sell");
        Assert.True(shown == null); // the redrawn list let go of the old textures
        Assert.Equal(80, Play.Album.Money);
        Assert.Equal("Bad photo", Shown("Player/Laptop/Quality(Clone)"));
        Assert.Equal(1, Pictures());
        Play.Do("click " + Grid + "Delete");
        Assert.Equal(0, Pictures());
        Assert.Equal(80, Play.Album.Money);
        Assert.Empty(Play.Album.photos);
        // The files of both photos are gone, the sold one and the deleted one alike.
        Assert.All(photos, p => Assert.False(File.Exists(p.fileName)));
        Play.Do("wait 2");
        // The quality message shown after the sale clears itself after 2 seconds.
        Assert.Null(Shown("Quality(Clone)"));

        Play.Do("press Escape");
        Assert.False(LaptopUI.enabled);
        // Escape closes the laptop without opening the pause menu, and the money display comes
        // back.
        Assert.False(PauseMenu.GameIsPaused);
        Assert.Equal("80", Shown("Player/HUD/Money"));

        Play.SnapTheFox(2);
        OpenLaptop();
        Assert.Equal(2, Pictures());
        Play.Do("click SellAll");
        Assert.Equal(0, Pictures());
        // Selling both new photos raises the money from 80 to 240.
        Assert.Equal(240, Play.Album.Money);
        Play.Do("press E"); // E closes it too
        Assert.False(LaptopUI.enabled);
        Assert.Equal("240", Shown("Player/HUD/Money"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// The shop rows in the order Row's results are compared in.
    /// </summary>
    static readonly string[] Rows = { "CameraRoll", "Zoom", "Flash", "Shutter", "Speed", "Clock" };

    [Fact]
    public void EachUpgradeIsBoughtForItsPriceShowsTheNextTierAndApplies()
    {
        Play.Offline();
        var upgrades = Play.Find<playerUpgrades>("Player");
        Play.Album.Money = 100;
        Play.Do("click Zoom/Buy", "hover " + Areas + "Jungle"); // the laptop is closed: not on screen
        // With the laptop closed, these commands are only logged as not on screen and change no
        // money.
        Assert.Equal(new[] { "Zoom/Buy is not on screen", Areas + "Jungle is not on screen" }, Play.Log.TakeLast(2));
        Assert.Equal(100, Play.Album.Money);
        OpenLaptop();
        // Joins whichever of the row's Amount, Time, Price and button labels are shown, so Zoom
        // gives "2x 100 Buy" while Flash, which shows only a price, gives "300 Buy".
        string Row(string row) => string.Join(" ", new[] { "Amount", "Time", "Price", "Buy/Text" }.Select(f => Shown(Shop + row + "/" + f)).Where(t => t != null));
        // Formats a shutter time as the expected strings need it, for example 0.6f as 0.600 under
        // an English culture.
        string N3(float f) => string.Format("{0:N3}", f);
        var first = new[] { "4 50 Buy", "2x 100 Buy", "300 Buy", N3(0.6f) + " 200 Buy", "5 200 Buy", "500 Buy" };
        Assert.Equal(first, Rows.Select(Row));

        // The first tier prices add up to 50+100+300+200+200+500 = 1350. Bought in reverse order:
        // Clock leaves 849, Speed 649, Shutter 449, Flash 149 and Zoom 49, so CameraRoll, last at
        // 50, is refused.
        Play.Album.Money = 1349; // one short of all six
        foreach (var row in Rows.Reverse()) Play.Do("click " + Shop + row + "/Buy");
        Assert.Equal(49, Play.Album.Money);
        // Flash and Clock show BOUGHT and have no next tier, while the other rows move on to their
        // next amount and price.
        Assert.Equal(new[] { "4 50 Buy", "4x 200 Buy", "300 BOUGHT", N3(0.4f) + " 500 Buy", "6 400 Buy", "500 BOUGHT" }, Rows.Select(Row));
        Assert.Equal(2, upgrades.CameraRoll); // refused: 49 left when its turn came
        Play.Album.Money += 1;
        Play.Do("click " + Shop + "CameraRoll/Buy");
        Assert.Equal(0, Play.Album.Money);
        var bought = new[] { "6 100 Buy", "4x 200 Buy", "300 BOUGHT", N3(0.4f) + " 500 Buy", "6 400 Buy", "500 BOUGHT" };
        Assert.Equal(bought, Rows.Select(Row));
        foreach (var row in Rows) Play.Do("click " + Shop + row + "/Buy");
        // With 0 money every click is refused and every row stays the same.
        Assert.Equal(bought, Rows.Select(Row)); // nothing more without money

        // The values applied after buying are the first-tier amounts the shop showed before: 4
        // photos, 2x zoom, 0.6 shutter and speed 5.
        Assert.Equal((4, 2f, true, 0.6f, 5f, true), (upgrades.CameraRoll, upgrades.ZoomAmount, upgrades.Flash, upgrades.Shutter, upgrades.Speed, upgrades.Clock));
        upgrades.Shutter = 0.2f; // as a loaded save sets it: the rebuild marks the tiers up to it as owned
        Play.Find<UpgradesScript>("UpgradesPage").p_UpdateUpgrades();
        Play.Do("wait 0.03");
        Assert.Equal(N3(0.05f) + " 2000 Buy", Row("Shutter"));
        Play.Do("press Escape");
        // After closing, the HUD shows the bought capacity of 4 and the clock.
        Assert.Equal("4", Shown("Player/HUD/Capacity"));
        Assert.Equal("[image clock]", Shown("Player/HUD/Clock"));
        Assert.Equal(5f, Play.Find<PlayerMovement>("Player").speed);
        float z = Play.Player.position.z;
        Play.Do("hold S 1");
        // At speed 5, holding S for one second moves the player about 5 units back along z.
        Assert.InRange(z - Play.Player.position.z, 4.8f, 5.2f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AreaUnlocksWithMoneyAndTheRequiredPhotosAndRemovesItsBarrier()
    {
        Play.Offline();
        // counts[1] holds the fox photos and counts[3] the dove photos, as Unlock sets them.
        var counts = Play.Find<Statistics>("Player").GetSpeciesToCount();
        var wall = GameObject.Find("Barriers").transform.Find("Jungle/Wall").gameObject;
        OpenLaptop();
        // The cost is hidden until the area button is hovered.
        Assert.Null(Shown("JungleExplanation/Cost"));
        Play.Do("hover " + Areas + "Jungle");
        string screen = Play.Screen();
        Assert.Equal("200", Shown("JungleExplanation/Cost"));
        Assert.Contains("Take pictures of:\n8x Fox\n3x Dove\n", screen);
        Assert.Contains("(0 taken) \n(0 taken) \n", screen);
        Play.Do("unhover " + Areas + "Jungle");
        Assert.Null(Shown("JungleExplanation/Cost"));

        void Unlock(int money, int foxes, int doves)
        {
            (Play.Album.Money, counts[1], counts[3]) = (money, foxes, doves);
            Play.Do("click " + Areas + "Jungle/Unlock");
        }
        // Three refusals follow: no photos at all, one dove short (2 of 3), and one coin short
        // (199 of 200); the wall, the money and the button label stay as they were.
        Unlock(10000, 0, 0);
        Unlock(10000, 8, 2);
        Unlock(199, 8, 3);
        Assert.True(wall.activeSelf);
        Assert.Equal(199, Play.Album.Money);
        Assert.Equal("Unlock", Shown(Areas + "Jungle/Unlock/Text"));

        Play.Do("hover " + Areas + "Jungle");
        Assert.Contains("(8 taken) \n(3 taken) \n", Play.Screen());
        // With 250, 8 foxes and 3 doves the unlock goes through and the price of 200 leaves 50.
        Unlock(250, 8, 3);
        Assert.False(wall.activeSelf);
        Assert.Equal(50, Play.Album.Money);
        Assert.Equal("BOUGHT", Shown(Areas + "Jungle/Unlock/Text"));
        // One flag per area, with only the first, Jungle, set.
        Assert.Equal(new[] { 1, 0, 0, 0 }, Play.Find<AreaRequirements>("AreasPage").getAreaUnlocks());
        // Unlocking Jungle leaves the Beach barrier in place.
        Assert.True(GameObject.Find("Barriers").transform.Find("Beach/Wall").gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TeleporterWorksOnceItsSwitchEnablesItAndCarriesThePlayerBothWays()
    {
        Play.Offline();
        var area = GameObject.Find("Teleporters").transform.Find("Jungle");
        Play.At(1050, 952, 180); // where the village pad will stand, facing it
        // Before the switch is used, E at the pad moves nothing: the player stays at z 952 and no
        // prompt shows.
        Play.Do("press E");
        Assert.Equal(952f, Play.Player.position.z, 1);
        Assert.Null(Shown("Prompter/Icon"));

        Play.At(1050, 957);
        Play.Do("wait 0.1");
        Assert.Equal("[image neutral icon]", Shown("Player/HUD/Prompter/Icon"));
        // Using the switch places the Jungle pads and swaps the area marker for the teleporter
        // marker.
        Play.Do("press E");
        Assert.Equal(new Vector3(1050, 96, 950), area.Find("Begin").position);
        Assert.Equal(new Vector3(1500, 96, 1200), area.Find("Target").position);
        Assert.True(area.Find("TPMarker").gameObject.activeSelf);
        Assert.False(area.Find("AreaMarker").gameObject.activeSelf);
        Assert.Equal(new[] { 1, 0, 0, 0 }, Play.Find<AreaRequirements>("AreasPage").getTPEnables());

        Play.At(1050, 952, 180);
        Play.Do("press E", "wait 0.5");
        // E on a pad carries the player to the other end within half a second, and E there carries
        // them back.
        Near(new Vector3(1500, 97, 1203));
        Play.Do("press E", "wait 0.5");
        Near(new Vector3(1050, 97, 953));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BoughtAreasAndEnabledTeleportersComeBackOnTheNextOfflineStart()
    {
        Play.Offline();
        // After Jungle's price of 200, the 1200 must cover Beach exactly, since the money then
        // reads 0; the photo counts meet both areas' requirements.
        var counts = Play.Find<Statistics>("Player").GetSpeciesToCount();
        (counts[1], counts[2], counts[3], counts[5], Play.Album.Money) = (8, 6, 5, 2, 1200);
        OpenLaptop();
        Play.Do("click " + Areas + "Jungle/Unlock", "click " + Areas + "Beach/Unlock", "press Escape");
        Assert.Equal(0, Play.Album.Money);
        Play.At(1050, 957);
        // Enables the Jungle teleporter at its switch, then quits to the menu and starts offline
        // play again, so the checks below read the restored state.
        Play.Do("press E", "press Escape", "click PausePanel/Quit", "click PlayOffline", "wait 0.3");
        Assert.Equal(Scenes.Game, Engine.SceneName);

        // GameObject.Find returns only active objects, so On reports whether the object is active
        // in the hierarchy.
        bool On(string path) => GameObject.Find(path) != null;
        Assert.Equal((false, false, true), (On("Barriers/Jungle/Wall"), On("Barriers/Beach/Wall"), On("Barriers/Mythical/Wall")));
        Assert.Equal("BOUGHT", Play.Find<TMPro.TMP_Text>(Areas + "Beach/Unlock/Text").text);
        Assert.Equal(0, Play.Album.Money);
        // Jungle's teleporter was enabled, so its teleporter marker shows; Beach was only bought,
        // so it keeps its area marker; Mythical shows neither.
        Assert.Equal((true, false), (On("Teleporters/Jungle/TPMarker"), On("Teleporters/Jungle/AreaMarker")));
        Assert.Equal((false, true), (On("Teleporters/Beach/TPMarker"), On("Teleporters/Beach/AreaMarker")));
        Assert.Equal((false, false), (On("Teleporters/Mythical/TPMarker"), On("Teleporters/Mythical/AreaMarker")));
        Assert.Equal(new Vector3(1050, 96, 950), GameObject.Find("Teleporters/Jungle/Begin").transform.position);
        Assert.Equal(50f, GameObject.Find("Teleporters/Beach/Begin").transform.position.y);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DoorSwingsLampSwitchesAndNoteShowsUntilThePlayerLeaves()
    {
        Play.Offline();
        Play.At(1048, 940, 90);
        Play.Do("hold W 1");
        Assert.Equal("[image door icon]", Shown("Player/HUD/Prompter/Icon"));
        Play.Do("press E", "wait 1.2");
        var door = GameObject.Find("House").transform.Find("Door");
        // After 1.2 seconds the door has finished its swing to 90 degrees.
        Assert.Equal(90f, door.localRotation.eulerAngles.y, 3);

        var lamp = GameObject.Find("LampPost").transform.Find("Lamp");
        var light = lamp.GetComponentInChildren<Light>();
        // The lamp's second material is named after its state, so it shows whether the lamp is
        // lit.
        string Glow() => lamp.GetComponent<Renderer>().materials[1].name;
        Play.At(1048, 940, 180);
        Play.Do("hold W 1");
        Assert.Equal("[image light icon]", Shown("Player/HUD/Prompter/Icon"));
        Play.Do("press E");
        Assert.Equal((true, "Lamp glow"), (light.enabled, Glow()));
        Play.Do("press E");
        Assert.Equal((false, "Lamp off"), (light.enabled, Glow()));

        Play.At(1048, 940, 270);
        Play.Do("hold W 1", "press E");
        Assert.Equal("Welcome to the village", Shown("Player/HUD/Teletext/Note/Title"));
        Assert.Equal("[image yellow note]", Shown("Player/HUD/Teletext/Note"));
        // A second E hides the note.
        Play.Do("press E");
        Assert.Null(Shown("Teletext/Note/Title"));
        Play.Do("press E", "hold S 1");
        // A third E shows the note again, and walking away hides it after about a second rather
        // than at once.
        Assert.NotNull(Shown("Teletext/Note/Title")); // still shown just after leaving
        Play.Do("wait 1");
        Assert.Null(Shown("Teletext/Note/Title"));
        Assert.Empty(Engine.Errors);
    }
}
