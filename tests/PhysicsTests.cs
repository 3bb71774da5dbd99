/*
 * Builds two small scenes by hand, steps their frames through StandIn.Engine and checks what the
 * game's own scripts produce. The first puts a score camera with RayCasting in front of a fox box,
 * behind a wide trigger on the IgnoreRaycast layer. It casts once and checks the hit count,
 * quality, centring and total on the returned ScoreObject. The second walks a CharacterController
 * player carrying PlayerMovement and a Prompter across a ground box, into an ActionTrigger next to
 * a laptop box, and off the ground's edge, driven by axis commands. Both require that the engine
 * logged no errors.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Kit;

/// <summary>Physics and cameras through the game's own scripts.</summary>
[Collection("engine")]
public class PhysicsTests
{
    [Fact]
    public void ScoreCameraGradesAFoxBoxTenUnitsAhead()
    {
        // The build callback assigns this, and the frame step and Cast read it only after
        // TestScene.Load has returned.
        RayCasting rays = null;
        TestScene.Load(() =>
        {
            var cam = TestScene.Add<Camera>("ScoreCam");
            // A 200 by 100 target gives aspect 2, which is why the fox's 4-wide face covers 4
            // columns but 6 rows in the expected count.
            cam.targetTexture = new RenderTexture(200, 100, 24);
            rays = cam.gameObject.AddComponent<RayCasting>();
            // A precision of 20 gives the 20 by 20 grid, 400 rays in all, that the expected
            // percentage is taken from.
            rays.precision = 20;
            Box(Obj("Body"), Vector3.one); // the rays start inside it: no hit
            // This trigger fills the view at z 5, between camera and fox; the 24 expected hits
            // hold only if the rays pass through it.
            Box(Obj("ActionArea", at: new Vector3(0, 0, 5), layer: IgnoreRaycast), new Vector3(30, 30, 0.2f), trigger: true);
            var fox = Box(Obj("Fox", at: new Vector3(0, 0, 10)), new Vector3(4, 4, 0.2f)).gameObject.AddComponent<species>();
            fox.speciesTag = 1;
            fox.baseScore = 10;
        });
        // One 1/30 s frame is stepped, so every component added in the build has gone through a
        // frame before the cast.
        TestScene.Frames(1);
        ScoreObject score = rays.Cast();
        (float total, int quality) = score.GetScoreAndQuality();
        // The fox's front face spans 4 of 20 columns (aspect 2) and 6 of 20 rows around the centre:
        // 24 of 400 rays = 6%, quality 2 (x0.8), centred (+0.5), alone (+0): 10 * 1.3 = 13.
        Assert.Equal(24, score.hits.Count);
        Assert.Equal(2, quality);
        Assert.True(score.animalScores[0].centered);
        // The last argument compares to three decimal places, which absorbs float rounding in 10 ×
        // 1.3.
        Assert.Equal(13f, total, 3);
        Assert.Empty(StandIn.Engine.Errors);
    }

    /// <summary>
    /// Counts calls to the IAct hooks so the walk can check one entry and then one exit. doAction
    /// stays empty because it is never checked.
    /// </summary>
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
        // Assert.Same later checks this exact instance, so the prompter has to show the sprite it
        // was given, not a copy.
        Sprite laptopSprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        TestScene.Load(() =>
        {
            // Centre y -0.5 with height 1 puts the ground's top at y 0 and its edges at x and z
            // ±5. It sits on layer 8, the one groundMask selects.
            Box(Obj("Ground", at: new Vector3(0, -0.5f, 0), layer: 8), new Vector3(10, 1, 10));
            var player = TestScene.Add<CharacterController>("Player");
            player.tag = "Player";
            // The player starts half a unit above its resting height of 1 and has 30 frames to
            // settle onto the ground.
            player.transform.position = new Vector3(0, 1.5f, 0);
            var upgrades = player.gameObject.AddComponent<playerUpgrades>();
            upgrades.enabled = false; // its Awake sets the speed; its Start wants a Director
            movement = player.gameObject.AddComponent<PlayerMovement>();
            movement.controller = player;
            movement.playerUpgrades = upgrades;
            // Bit 8 selects only layer 8, so only the ground counts for IsGrounded.
            movement.groundMask = 1 << 8;
            var cam = TestScene.Add<Camera>("Main Camera", player.transform);
            cam.tag = "MainCamera";
            // The camera sits 0.6 above the player, which puts the eye at y 1.6 once the player
            // rests at y 1.
            cam.transform.localPosition = new Vector3(0, 0.6f, 0);
            movement.mainCam = cam;
            icon = TestScene.Add<Image>("Icon", player.transform).gameObject;
            var prompter = player.gameObject.AddComponent<Prompter>();
            // Set receives the Prompter member names as strings, so they must match iImage and
            // laptop exactly.
            Set(prompter, "iImage", icon);
            Set(prompter, "laptop", laptopSprite);
            var desk = new GameObject("Desk").transform;
            // Centred at eye height 1.6, the laptop box has its near face at z 4.5. The later stop
            // at z 4 fits a capsule radius of 0.5 touching that face.
            laptop = Box(Obj("Laptop", desk, new Vector3(0, 1.6f, 5), Interactable), new Vector3(1, 0.5f, 1)).gameObject.AddComponent<RecordingAct>();
            // The trigger spans z 1.5 to 4.5 and x -2 to 2, so a player walking forward from z 0
            // enters it near z 1.5.
            Box(Obj("Area", desk, new Vector3(0, 1, 3), IgnoreRaycast), new Vector3(4, 2, 3), trigger: true)
                .gameObject.AddComponent<ActionTrigger>().interactionType = Prompter.interactionType.laptop;
        });
        // Thirty frames of 1/30 s give one second to drop the half unit and come to rest.
        TestScene.Frames(30);
        Assert.True(movement.IsGrounded);
        Assert.Equal(1f, movement.transform.position.y, 2); // the capsule's foot rests on the ground's top
        Assert.False(icon.activeSelf);

        // One second of input at 1 moved the player 4 units in the other cases, so half a second
        // gives 2 units and lands inside the 1.5 to 2.5 range checked below.
        StandIn.Engine.Command("axis Vertical 1 0.5"); // 2 units forward, into the trigger
        Assert.Equal((1, 0), (laptop.entries, laptop.exits));
        Assert.InRange(movement.transform.position.z, 1.5f, 2.5f);
        Assert.True(icon.activeSelf); // looking at the laptop's layer-6 box
        Assert.Same(laptopSprite, icon.GetComponent<Image>().sprite);

        // A full second at speed 4 would reach z 6 from z 2. The box's face at 4.5 holds the
        // capsule at z 4.
        StandIn.Engine.Command("axis Vertical 1 1"); // the laptop box stops the walk at its face
        Assert.Equal(4f, movement.transform.position.z, 2);

        // Three seconds backwards at 4 per second would go from z 4 to z -8, past the ground's
        // edge at z -5. The extra 15 frames let the player fall below y -1.
        StandIn.Engine.Command("axis Vertical -1 3"); // back out of the trigger and off the ground's edge
        TestScene.Frames(15);
        Assert.Equal((1, 1), (laptop.entries, laptop.exits));
        Assert.False(icon.activeSelf);
        Assert.False(movement.IsGrounded);
        Assert.True(movement.transform.position.y < -1f);
        Assert.Empty(StandIn.Engine.Errors);
    }
}
