using System;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Physics, cameras and images through the game's own scripts (issue 3).</summary>
[Collection("engine")]
public class PhysicsTests
{
    static BoxCollider Box(string name, Vector3 position, Vector3 size, int layer = 0, bool trigger = false, Transform parent = null)
    {
        var box = TestScene.Add<BoxCollider>(name, parent);
        box.transform.position = position;
        box.size = size;
        box.isTrigger = trigger;
        box.gameObject.layer = layer;
        return box;
    }

    static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    static RayCasting ScoreCamera(string name, int width, int height)
    {
        var cam = TestScene.Add<Camera>(name);
        cam.targetTexture = new RenderTexture(width, height, 24);
        var rays = cam.gameObject.AddComponent<RayCasting>();
        rays.precision = 20;
        return rays;
    }

    [Fact]
    public void ScoreCameraGradesAFoxBoxTenUnitsAhead()
    {
        RayCasting rays = null;
        TestScene.Load(() =>
        {
            rays = ScoreCamera("ScoreCam", 200, 100);
            Box("Body", Vector3.zero, Vector3.one); // the rays start inside it: no hit
            Box("ActionArea", new Vector3(0, 0, 5), new Vector3(30, 30, 0.2f), layer: 2, trigger: true); // Ignore Raycast
            var fox = Box("Fox", new Vector3(0, 0, 10), new Vector3(4, 4, 0.2f)).gameObject.AddComponent<species>();
            fox.speciesTag = 1;
            fox.baseScore = 10;
        });
        TestScene.Frames(1);
        ScoreObject score = rays.Cast();
        (float total, int quality) = score.GetScoreAndQuality();
        // The fox's front face spans 4 of 20 columns (aspect 2) and 6 of 20 rows around the centre:
        // 24 of 400 rays = 6%, quality 2 (x0.8), centred (+0.5), alone (+0): 10 * 1.3 = 13.
        Assert.Equal(24, score.hits.Count);
        Assert.Equal(2, quality);
        Assert.True(score.animalScores[0].centered);
        Assert.Equal(13f, total, 3);
        Assert.Empty(StandIn.Engine.Errors);
    }

    [Fact]
    public void PhotoWrittenAsPngOpensAgainAtTheCamerasSize()
    {
        string old = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
        string dir = Path.Combine(Path.GetTempPath(), "physics-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        try
        {
            PhotoTakerNew taker = null;
            TestScene.Load(() =>
            {
                var player = new GameObject("Player");
                var cam = TestScene.Add<Camera>("PhotoCam", player.transform);
                cam.targetTexture = new RenderTexture(64, 32, 24);
                cam.backgroundColor = new Color(0.5f, 0.25f, 0f);
                cam.gameObject.AddComponent<AudioSource>();
                taker = cam.gameObject.AddComponent<PhotoTakerNew>();
                taker.enabled = false; // keeps the roll its Awake makes (there is no Director here)
                taker.player = player;
                taker.scoreCam = ScoreCamera("ScoreCam", 64, 32).GetComponent<Camera>();
                taker.capacityText = TestScene.Add<Text>("Capacity");
                taker.moneyText = TestScene.Add<TextMeshProUGUI>("Money");
            });
            TestScene.Frames(1);
            Assert.True(taker.TakePhoto(false));
            var photo = taker.GetCamAlbum().photos[0];
            var texture = new Texture2D(1, 1);
            texture.LoadImage(File.ReadAllBytes(photo.fileName));
            Assert.Equal((64, 32), (texture.width, texture.height));
            Color expected = new Color(0.5f, 0.25f, 0f).gamma, pixel = texture.GetPixels()[0];
            Assert.Equal(expected.r, pixel.r, 2);
            Assert.Equal(expected.g, pixel.g, 2);
            Assert.Equal(expected.b, pixel.b, 2);
            Assert.Empty(StandIn.Engine.Errors);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", old);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }
    }

    sealed class RecordingAct : MonoBehaviour, IAct
    {
        public int entries, exits;
        public void doEntry() => entries++;
        public void doExit() => exits++;
        public void doAction() { }
    }

    [Fact]
    public void PlayerWalksOnTheGroundIntoAnActionTriggerAndOffTheEdge()
    {
        PlayerMovement movement = null;
        RecordingAct laptop = null;
        GameObject icon = null;
        Sprite laptopSprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        TestScene.Load(() =>
        {
            Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(10, 1, 10), layer: 8);
            var player = TestScene.Add<CharacterController>("Player");
            player.tag = "Player";
            player.transform.position = new Vector3(0, 1.5f, 0);
            var upgrades = player.gameObject.AddComponent<playerUpgrades>();
            upgrades.enabled = false; // its Awake sets the speed; its Start wants a Director
            movement = player.gameObject.AddComponent<PlayerMovement>();
            movement.controller = player;
            movement.playerUpgrades = upgrades;
            movement.groundMask = 1 << 8;
            var cam = TestScene.Add<Camera>("Main Camera", player.transform);
            cam.tag = "MainCamera";
            cam.transform.localPosition = new Vector3(0, 0.6f, 0);
            movement.mainCam = cam;
            icon = TestScene.Add<Image>("Icon", player.transform).gameObject;
            var prompter = player.gameObject.AddComponent<Prompter>();
            SetField(prompter, "iImage", icon);
            SetField(prompter, "laptop", laptopSprite);
            var desk = new GameObject("Desk").transform;
            laptop = Box("Laptop", new Vector3(0, 1.6f, 5), new Vector3(1, 0.5f, 1), layer: 6, parent: desk).gameObject.AddComponent<RecordingAct>();
            Box("Area", new Vector3(0, 1, 3), new Vector3(4, 2, 3), layer: 2, trigger: true, parent: desk)
                .gameObject.AddComponent<ActionTrigger>().interactionType = Prompter.interactionType.laptop;
        });
        TestScene.Frames(30);
        Assert.True(movement.IsGrounded);
        Assert.Equal(1f, movement.transform.position.y, 2); // the capsule's foot rests on the ground's top
        Assert.False(icon.activeSelf);

        StandIn.Engine.Command("axis Vertical 1 0.5"); // 2 units forward, into the trigger
        Assert.Equal((1, 0), (laptop.entries, laptop.exits));
        Assert.InRange(movement.transform.position.z, 1.5f, 2.5f);
        Assert.True(icon.activeSelf); // looking at the laptop's layer-6 box
        Assert.Same(laptopSprite, icon.GetComponent<Image>().sprite);

        StandIn.Engine.Command("axis Vertical 1 1"); // the laptop box stops the walk at its face
        Assert.Equal(4f, movement.transform.position.z, 2);

        StandIn.Engine.Command("axis Vertical -1 3"); // back out of the trigger and off the ground's edge
        TestScene.Frames(15);
        Assert.Equal((1, 1), (laptop.entries, laptop.exits));
        Assert.False(icon.activeSelf);
        Assert.False(movement.IsGrounded);
        Assert.True(movement.transform.position.y < -1f);
        Assert.Empty(StandIn.Engine.Errors);
    }
}
