/*
 * Exercises the game world and its developer tools through the Play, Engine and TestScene helpers.
 * Each test either loads the offline scene or builds a small scene with Load and Add. It then runs
 * frames or input commands and checks positions, animator values, material floats and the sound
 * and picture lines that Play.Screen reports. The static helpers read positions, horizontal
 * distances, animator speed and tilt, and Most samples a value after each of several command runs.
 * Every test ends by requiring that Engine.Errors stayed empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using static TestScene;
using Object = UnityEngine.Object;

/// <summary>The world and the developer tools.</summary>
[Collection("engine")]
public class WorldTests
{
    /// <summary>
    /// Finds the object by its hierarchy path; if nothing is found, reading its transform throws.
    /// </summary>
    static Vector3 Pos(string path) => GameObject.Find(path).transform.position;
    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
    /// <summary>
    /// Ignores height, so for (0,5,0) and (3,0,4) it gives 5, the same as on flat ground.
    /// </summary>
    static float D(Vector3 a, Vector3 b) => new Vector2(a.x - b.x, a.z - b.z).magnitude;
    static float Speed(Component c) => c.GetComponentInChildren<Animator>().GetFloat("speedPercent");
    /// <summary>
    /// Turns a flag into 1 or 0, so Most returns 1 if the flag was set after any sampled run.
    /// </summary>
    static float B(bool b) => b ? 1 : 0;
    /// <summary>
    /// Angle in degrees between a unit up vector and world up; Min keeps a dot product rounded just
    /// above 1 from making Acos return NaN. An up vector tipped 10° has dot cos 10° ≈ 0.985 and
    /// gives back 10.
    /// </summary>
    static float Tilt(Vector3 up) => MathF.Acos(Math.Min(1, Vector3.Dot(up, Vector3.up))) * 180 / MathF.PI;
    /// <summary>
    /// Rebuilt on every read, so it reflects whatever the frames run since the last read have
    /// changed.
    /// </summary>
    static string Shown => Play.Screen();
    /// <summary>
    /// Splitting on the text gives one more piece than there are matches: "a x b x" split on "x"
    /// gives 3 pieces, so the count is 2.
    /// </summary>
    static int Count(string text) => Shown.Split(text).Length - 1;

    /// <summary>The most a value reaches over frames run by the command.</summary>
    static float Most(Func<float> value, string command = "wait 0.03", int frames = 15) =>
        Enumerable.Range(0, frames).Max(_ => { Play.Do(command); return value(); });

    [Fact]
    public void FootstepsFollowTheGroundAndMusicTheAreaFadingAtTheEndAndTheSpeaker()
    {
        // The grass and wood checks depend on how far each hold carries the player from the start
        // point.
        Play.Offline();
        const string steps = " steps (Player/Footsteps)";
        Play.Do("hold W 0.3");
        Assert.Contains("sound Grass" + steps, Shown);
        Play.Do("hold W 0.7"); // onto the wooden floor by the laptop
        Assert.Contains("sound Wood" + steps, Shown);
        Frames(6);
        // Six idle frames after the walk stop the footstep line entirely.
        Assert.DoesNotContain(steps, Shown);
        Play.Do("hold S 1");
        Assert.Contains("sound Grass" + steps, Shown);

        var mc = Play.Find<MusicController>("Player/Music");
        var src = mc.GetComponent<AudioSource>();
        Assert.Contains("sound Village theme (Player/Music)", Shown);
        Play.At(700, 1100); // the mountain, over 100 s of the track left: it plays on
        Frames(30);
        // The player is in area 1 at the full 0.8 volume, but the village theme still plays
        // because enough of it is left.
        Assert.Equal((1, 0.8f), (mc.currentArea, src.volume));
        mc.time = 100;
        Frames(300);
        // 300 frames after the track nears its end, the volume is halfway down, 0.4 of 0.8.
        Assert.Equal(0.4f, src.volume, 2);
        Frames(306);
        // 306 frames later the mountain theme has started and is back at 0.8.
        Assert.Equal((true, 0.8f), (Shown.Contains("sound Mountain theme"), src.volume));
        mc.time = 30; // 90 s left: entering the desert starts the fade at once
        Play.At(1100, 480);
        Frames(615);
        Assert.Contains("sound Desert theme", Shown);
        Play.At(1062, 936);
        Frames(3);
        // At x 1062 the music is fully silent.
        Assert.Contains("sound Desert theme (Player/Music) volume 0.00\n", Shown);
        Play.At(1069, 936);
        Frames(3);
        // Between those points the volume rises with mc.dist from 0 at 4 to 0.8 at 10, so a dist
        // of 7.0 expects (7 − 4) / 6 × 0.8 = 0.4.
        Assert.Equal((7, (mc.dist - 4) / 6 * 0.8f), ((int)mc.dist, src.volume));
        Play.At(1072, 936);
        Frames(3);
        Assert.Contains("sound Desert theme (Player/Music) volume 0.80\n", Shown);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnimalsSleepInPlaceWanderAndFleeTheYetiAndThePlayerByItsGait()
    {
        Play.Offline();
        var (fox, sound, den) = (Play.Find<Fox>("Fox"), Play.Find<AudioSource>("Fox/Sound"), Pos("FoxDen"));
        var (deer, bed) = (Play.Find<wanderingAnimal>("Deer"), Pos("DeerBed"));
        deer.dayTimer = 600; // awake
        Frames(1);
        deer.enabled = false;
        (deer.bedTime, deer.wakeTime, deer.enabled) = (1, 6.5f, true); // in bed from about 1 am
        (deer.bedTime, deer.transform.position, deer.dayTimer, deer.wanderTimer) = (120, bed + V(0, 0, -35), 80, 12); // the next night's is later than now
        // After 450 frames the deer is within 3 of its bed even though the bed time was moved
        // later while it was on its way.
        Frames(450);
        Assert.True(D(deer.transform.position, bed) < 3); // it keeps to its way to bed
        (fox.dayTimer, deer.dayTimer) = (600, 600); // awake, then away from their beds at nightfall
        Frames(3);
        (fox.transform.position, fox.dayTimer, deer.transform.position, deer.dayTimer) = (den + V(8, 0, 0), 200, bed + V(20, 0, 0), 200);
        // 30 frames after nightfall both animals head home: the fox walks at speed 1 with pitch 1
        // and the deer at 0.5.
        Frames(30);
        Assert.Contains("sound Fox steps (Fox/Sound) volume 1.00\n", Shown);
        Assert.Equal((1f, 1f, 0.5f), (MathF.Round(sound.pitch, 2), MathF.Round(Speed(fox), 1), MathF.Round(Speed(deer), 1)));
        Frames(210);
        var rest = deer.transform.position;
        // 210 frames later both are within 3 of their beds, and the fox has almost stopped.
        Assert.True(D(fox.transform.position, den) < 3 && D(rest, bed) < 3 && Speed(fox) < 0.05f);
        Assert.DoesNotContain("Fox steps", Shown);
        (deer.dayTimer, deer.wanderTimer) = (600, 12);
        var f = fox.transform.position;
        Play.At(f.x, f.z - 15);
        // With LeftControl held 15 away, the fox never starts running away during the 15 samples.
        Assert.Equal(0, Most(() => B(fox.runningAway), "hold LeftControl 0.03"));
        // The left argument is read before the assignment, so this compares the old resting spot
        // with the new one and shows the deer has left its bed.
        Assert.NotEqual(rest, rest = deer.transform.position);
        Play.At(rest.x, rest.z - 30, 180);
        // At 30 away, the walking player never makes the deer flee.
        Assert.Equal(0, Most(() => B(deer.runningAway)));
        GameObject.Find("Yeti").transform.position = f + V(5, 0, 0);
        Assert.Equal(1, Most(() => B(Shown.Contains("sound Fox steps (Fox/Sound) volume 1.00 pitch 2.00\n")))); // the fox flees the yeti at twice its pace
        // Sprinting toward the deer makes it run away within nine samples.
        Assert.Equal(1, Most(() => B(deer.runningAway), "hold LeftShift+W 0.03", 9)); // sprinting away
        // The deer's top animator speed while fleeing is about 1.0, twice the 0.5 of its walk.
        Assert.InRange(Most(() => Speed(deer), frames: 30), 0.95f, 1.01f); // its flight: twice its walk
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Builds a deer that carries a NavMeshAgent and species tag 2, placed at the given point. The
    /// pack flag decides which deer follows the other.
    /// </summary>
    static wanderingAnimal Animal(Vector3 at, bool pack)
    {
        var a = Add<wanderingAnimal>("Deer");
        (a.transform.position, a.agent) = (at, a.gameObject.AddComponent<NavMeshAgent>());
        a.gameObject.AddComponent<species>().speciesTag = 2;
        (a.hasPackBehaviour, a.dayTimer, a.wanderTime) = (pack, 600, 1000); // midday, no wandering
        return a;
    }

    [Fact]
    public void PackMemberFollowsItsLeaderAndAWalkerTiltsOnASlope()
    {
        wanderingAnimal lead = null, member = null;
        RotateHill fox = null;
        // One in three leads by itself: load again until the member follows.
        for (int i = 0; i < 15 && (member == null || member.transform.position.x == 8); i++, Frames(10))
            Load(() =>
            {
                Add<NavMeshArea>("Ground").size = V(200, 0, 200);
                (lead, member) = (Animal(Vector3.zero, false), Animal(V(8, 0, 0), true));
                var slope = Add<BoxCollider>("Slope"); // rising 10° northward, its top at the fox's feet
                (slope.size, slope.center, slope.transform.rotation) = (V(100, 1, 100), V(0, -0.5f, 0), Quaternion.Euler(-10, 0, 0));
                (fox = Add<RotateHill>("Fox")).gameObject.AddComponent<NavMeshAgent>();
                fox.originOffset = V(0, 0.5f, 0);
            });
        // Before any frame, rot already matches the 10° slope while the transform is still
        // upright.
        Assert.Equal((10f, 0f), (MathF.Round(Tilt(fox.rot * Vector3.up), 1), MathF.Round(Tilt(fox.transform.up), 1)));
        fox.GetComponent<NavMeshAgent>().SetDestination(V(-30, 0, 0));
        lead.transform.position = V(40, 0, 30);
        Frames(10);
        // Ten frames into the walk the body is tilting toward the slope, somewhere between 2° and
        // 10.5°.
        Assert.InRange(Tilt(fox.transform.up), 2f, 10.5f);
        Frames(600);
        // After the leader jumps to (40, 0, 30), the member closes to within 8 of it over 600
        // frames.
        Assert.True(D(member.transform.position, lead.transform.position) < 8);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void YetiKeepsItsDayFleesThePlayerAndAvoidsWhereItWasSeen()
    {
        Play.Offline();
        var yeti = Play.Find<YetiController>("Yeti");
        Vector3 Place(string name) => Pos("YetiPlaces/" + name);
        // Sets the clock, lets three frames pass, and requires the yeti's destination to be the
        // named place; the place name becomes the failure message.
        void At(float time, string place)
        {
            yeti.dayTimer = time;
            Frames(3);
            Assert.True(D(yeti.destination, Place(place)) < 0.01f, place);
        }
        (yeti.bedTime, yeti.dayTimer) = (22 * 60, 1440); // a new day; its bed time stays before midnight
        Frames(1);
        At(600, "Drink");
        yeti.transform.position = Place("Drink");
        Frames(3);
        yeti.wanderTimer = 16; // done drinking: it wanders about
        Frames(3);
        // After drinking, the new destination differs from the drink spot but stays within 50 of
        // it.
        Assert.InRange(D(yeti.destination, Place("Drink")), 0.001f, 50);
        At(1000, "Walk");
        At(1190, "Farm");
        var farm = yeti.transform.position = Place("Farm");
        Play.At(farm.x + 30, farm.z);
        // A crouch-held approach from 30 away is never noticed over 10 samples. Three frames after
        // the key is let go, the yeti runs at 12 and records one sighting.
        Assert.Equal(0, Most(() => B(yeti.runningAway), "hold LeftControl 0.03", 10));
        Frames(3);
        Assert.Equal((true, 12f, 1), (yeti.runningAway, yeti.agent.speed, yeti.playerSpotted.Count)); // 4 × its pace this near
        Play.At(1048, 940);
        Frames(450);
        // After 450 frames it has stopped fleeing, and its new destination is over 25 from the
        // farm where it was seen.
        Assert.True(!yeti.runningAway && D(yeti.destination, farm) > 25);
        At(100, "Sleep");
        yeti.playerSpotted.Clear();
        (yeti.bedTime, yeti.dayTimer) = (1440 + 120, 1440); // a bed time past midnight: it farms all evening
        Frames(1);
        At(250, "Sleep");
        At(1300, "Farm");
        foreach (var (time, name) in new[] { (1000f, "Walk"), (1190f, "Farm") })
        {
            var place = GameObject.Find("YetiPlaces/" + name).transform;
            place.position = V(590, 96, place.position.z); // off the walkable ground (from x 600): it stops 10 short
            (yeti.dayTimer, yeti.walkPlaceFound, yeti.farmPlaceFound) = (time, false, false);
            Frames(3);
            // Putting the yeti on the agent's destination counts as arriving there.
            yeti.transform.position = yeti.agent.destination;
            Frames(3);
            Assert.True(yeti.wanderingAround, name); // arrived: it wanders about
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DovesSitOnNestsInTheTreesAndFlyArcsBetweenThem()
    {
        Play.Offline(wait: 0);
        Play.Find<create_nests>("Birds").doveCount = 3; // a dove for each of the three trees
        Frames(1);
        // Collects one nest per tree, in tree order.
        var nests = GameObject.Find("Birds/Trees").transform.Cast<Transform>().Select(t => t.GetComponentInChildren<bird_nest>().transform).ToList();
        var birds = Object.FindObjectsOfType<Bird_AI>();
        // Short idle times make each dove leave its nest within the 450 frames.
        foreach (var b in birds) (b.minIdleTime, b.maxIdleTime) = (0.1f, 0.2f); // a new nest is picked soon
        var doves = birds.Select(d => d.transform).ToList();
        var start = doves.Select(d => d.position).ToList();
        Assert.All(start, p => Assert.Contains(nests, n => n.position == p));
        var top = start.Select(p => p.y).ToArray();
        var reached = new bool[3]; // another nest than its first: each dove, not all to one nest
        for (int f = 0; f < 450; f++, Frames(1))
            for (int i = 0; i < 3; i++)
            {
                top[i] = Math.Max(top[i], doves[i].position.y);
                // A hit only counts at a nest other than the dove's first one, checked separately
                // for each dove.
                reached[i] |= nests.Any(n => n.position != start[i] && Vector3.Distance(n.position, doves[i].position) < 0.5f);
            }
        // Each dove must also climb more than 1 above its start, which shows it flew an arc rather
        // than a straight line.
        Assert.All(Enumerable.Range(0, 3), i => Assert.True(reached[i] && top[i] > start[i].y + 1));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SpawnerPutsAnimalsOnTheTerrainClearOfOthers()
    {
        Play.Offline(wait: 0);
        var s = Play.Find<ObjectSpawner>("DeerSpawner");
        (s.minX, s.maxX, s.minZ, s.maxZ) = (1100, 1100, 1000, 1000); // where the deer stands
        var spawned = new Dictionary<GameObject, Vector3>();
        for (int f = 0; f < 6; f++, Frames(1))
            foreach (var d in Object.FindObjectsOfType<wanderingAnimal>().Where(d => d.name == "Deer(Clone)"))
                spawned.TryAdd(d.gameObject, d.transform.position);
        Assert.Equal(3, spawned.Count);
        Assert.All(spawned.Values, p => Assert.Equal((1100f, 98f), (p.x, p.y))); // 2 above the terrain
        // All three spawned deer end up at different z values of at least 1001, clear of the deer
        // and of each other.
        Assert.Equal(3, spawned.Values.Select(p => p.z).Where(z => z >= 1001).Distinct().Count());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BordersShowAsThePlayerNearsAndResetOnQuit()
    {
        Play.Offline();
        var b = Play.Find<BorderVisibility>("Borders");
        var (jungle, inner) = (b.jungleBorderMaterial, b.innerBorderMaterial);
        // Reads the three shader values the border script drives.
        float[] Look(Material m) => new[] { m.GetFloat("_Fill"), m.GetFloat("_Fresnel_Power"), m.GetFloat("_Offset") };
        void Near(float x, float z, Material m, params float[] look)
        {
            Play.At(x, z);
            Frames(3);
            Assert.Equal(look, Look(m), (a, e) => Math.Abs(a - e) < 0.001f);
        }
        Near(1048, 940, jungle, 0, 1000, 1);
        // Each value is near + 0.475 × (far − near): fill 0.1 − 0.0475 = 0.0525, Fresnel 5 + 0.475
        // × 995 = 477.625, offset 0.16 + 0.475 × 0.84 = 0.559.
        Near(1400, 1229, jungle, 0.0525f, 477.625f, 0.559f); // 19.5 away: 0.475 of the way
        Near(1415, 1229, jungle, 0.1f, 5, 0.16f);
        // The same blend with weight 0.45: 0.1 − 0.045 = 0.055, 5 + 447.75 = 452.75, 0.16 + 0.378
        // = 0.538.
        Near(1410, 810, inner, 0.055f, 452.75f, 0.538f); // the jungle's is far again
        Play.Do("quit");
        // After quit, the jungle material holds the near-look values 0.1, 5 and 0.16.
        Assert.Equal(new[] { 0.1f, 5, 0.16f }, Look(jungle));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SunCloudsFireOceanAspectAndDetailDistanceRun()
    {
        Play.Offline();
        Transform sun = GameObject.Find("Sun").transform, clouds = GameObject.Find("Clouds").transform;
        var (tilt, drift, fire) = (sun.eulerAngles.x, clouds.position, Play.Find<Light>("Campfire"));
        Terrain.activeTerrain.detailObjectDistance = 80;
        Play.At(1100, 1000);
        float lo = 9, hi = 0;
        // Samples the fire's intensity every 3 frames, 100 times, tracking its lowest and highest
        // values.
        for (int i = 0; i < 100; i++, (lo, hi) = (Math.Min(lo, fire.intensity), Math.Max(hi, fire.intensity))) Frames(3);
        Assert.True(lo >= 1.5f && hi <= 2.5f && hi - lo > 0.1f); // flickering
        Assert.Equal(tilt + 1, sun.eulerAngles.x, 2); // in 10 s
        Assert.True(Vector3.Distance(drift + V(5, 0, 2), clouds.position) < 0.05f);
        // The ocean follows the player, always 115 below.
        Assert.Equal(Play.Player.position - V(0, 115, 0), Pos("Ocean"));
        Assert.Equal(1f, Play.Find<Camera>("Player/PhotoCamera").aspect);
        // The detail distance set to 80 above is back at 500.
        Assert.Equal(500, Terrain.activeTerrain.detailObjectDistance);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DeveloperToolsFlyWalkToClicksAndDrift()
    {
        Digger.FlyCamera fly = null;
        NavMeshAgent walker = null;
        Camera cam = null;
        Transform drift = null, sun = null;
        Load(() =>
        {
            Add<NavMeshArea>("Ground").size = V(100, 0, 100);
            var floor = Add<BoxCollider>("Floor");
            (floor.size, floor.center) = (V(100, 1, 100), V(0, -0.5f, 0));
            fly = Add<Digger.FlyCamera>("FlyCamera");
            (cam = Add<Camera>("Camera")).transform.position = V(0, 10, -10);
            var click = cam.gameObject.AddComponent<testYeti>();
            (click.cam, click.agent) = (cam, walker = Add<NavMeshAgent>("Yeti"));
            (walker.gameObject.AddComponent<Digger.NavTest>().destination = Add<Transform>("Target")).position = V(10, 0, 5);
            var a = Add<LowPolyRocks_CameraControl>("Drift");
            (a.cameraMoveSpeed_x, a.cameraMoveSpeed_y, a.cameraMoveSpeed_z) = (1, 2, 3);
            var b = a.gameObject.AddComponent<LowPolyVegetation_CameraControl>();
            (b.cameraMoveSpeed_x, b.cameraMoveSpeed_z) = (-10, 20);
            var c = a.gameObject.AddComponent<LowPolyVegetation_CloudsControl>();
            (c.cloudsMoveSpeed_x, c.cloudsMoveSpeed_z, drift) = (4, -2, a.transform);
            (sun = Add<Transform>("Sun")).gameObject.AddComponent<LowPolyVegetation_SunControl>().sunRotationSpeed_y = 30;
        });
        Frames(30);
        // One second of all three drifts: (1,2,3) + (−10,0,20) + (4,0,−2) = (−5,2,21).
        Assert.Equal((V(-5, 2, 21), 30f), (drift.position, MathF.Round(sun.eulerAngles.y, 2))); // a second of each speed
        Frames(90);
        // NavTest has walked the agent onto the target at (10, 0, 5).
        Assert.True(Vector3.Distance(walker.transform.position, V(10, 0, 5)) < 0.01f);
        Play.Do("axis Mouse X 1 1", "hold W 1"); // 50° a second, then 15 units
        // Checks the fly camera's position after the turn and the walk forward.
        Assert.True(Vector3.Distance(fly.transform.position, Quaternion.Euler(0, 50, 0) * V(0, 0, 15)) < 0.6f);
        // Looking 45° down from height 10 at z −10, the view meets the floor at the origin, which
        // is where the click should send the walker.
        cam.transform.rotation = Quaternion.Euler(45, 0, 0);
        Play.Do("mouse 0", "wait 4");
        Assert.True(Vector3.Distance(walker.transform.position, Vector3.zero) < 0.01f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EarlierPhotoTakerAndInventoriesShowAndDeletePhotos()
    {
        PhotoTaker old = null;
        PicsInInventory pics = null;
        Engine.RegisterScene("old", () =>
        {
            old = Add<Camera>("OldCamera").gameObject.AddComponent<PhotoTaker>();
            var ui = Add<UIInteraction>("UI");
            (ui.scrollUI, ui.pt, ui.CamImg) = (Add<Canvas>("Scroll"), old, Add<Transform>("Thumb").gameObject);
            ui.container = Add<Transform>("Container", ui.scrollUI.transform).gameObject;
            Add<Image>("Image", ui.CamImg.transform);
            var camera = Add<Camera>("PhotoCamera").gameObject.AddComponent<PhotoTakerNew>();
            (camera.capacityText, camera.enabled) = (Add<Text>("Capacity"), false); // its album from Awake, no Director
            var inventory = Add<Canvas>("Inventory").transform;
            pics = Add<PicsInInventory>("Grid", inventory);
            (pics.photoTaker, pics.deleteAllButton, pics.imageExample) = (camera, Add<Button>("DeleteAll", inventory), Add<RawImage>("Frame").gameObject);
            Add<Button>("Delete", pics.imageExample.transform);
            Engine.MakePrefab(ui.CamImg);
            Engine.MakePrefab(pics.imageExample);
        });
        Play.Offline("old", wait: 0); // a fresh data folder
        // One frame between the two calls lets each photo complete.
        for (int i = 0; i < 2; i++, Frames(1)) old.CallTakePhoto();
        // After taking its photos, the old camera object is inactive.
        Assert.Equal((2, false), (Play.Log.Count(l => l == "Photo taken!"), old.gameObject.activeSelf));
        Play.Do("press I");
        Assert.Equal((0f, 2), (Time.timeScale, Count("Thumb(Clone)/Image: [image")));
        Play.Do("press I");
        Assert.Equal((1f, 0), (Time.timeScale, Count("Thumb")));

        var album = pics.photoTaker.GetCamAlbum();
        album.Add(new PhotoObject(new Texture2D(4, 4), 10, 1, Vector3.zero, false));
        album.Add(new PhotoObject(new Texture2D(8, 8), 20, 2, Vector3.zero, false));
        // The file names are saved before deleting, so their files can be checked afterward.
        var files = album.photos.ConvertAll(p => p.fileName);
        pics.ShowPictures();
        Play.Do("click Grid/Frame(Clone)/Delete");
        // Deleting the first frame removes the 4×4 picture and its file, and the 8×8 picture
        // stays.
        Assert.Equal((0, 1, false), (Count("[picture 4x4]"), Count("[picture 8x8]"), File.Exists(files[0])));
        Play.Do("click Inventory/DeleteAll");
        // DeleteAll clears the album and deletes the remaining file.
        Assert.Equal((0, false, 0), (Count("[picture"), File.Exists(files[1]), album.photos.Count));
        Assert.Empty(Engine.Errors);
    }
}
