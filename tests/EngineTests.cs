/*
 * Drives a door and the mouse look through scenes built inside TestScene.Load's callback, then
 * advances time with TestScene.Frames or feeds input with Engine.Command and checks transforms and
 * the cursor lock. The door must reach its end angles only over many frames, and the look must
 * clamp pitch, keep the cameras aligned and turn the body.
 */
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Sharing the "engine" collection with the other test classes makes xUnit run them one after
/// another rather than in parallel.
/// </summary>
[Collection("engine")]
public class EngineTests
{
    [Fact]
    public void DoorSwungByItsCoroutineEndsAt90AndBackAt0()
    {
        DoorAction door = null;
        TestScene.Load(() => door = TestScene.Add<DoorAction>("Door"));
        door.doAction();
        TestScene.Frames(10);
        float midway = door.transform.localRotation.eulerAngles.y;
        door.doAction(); // ignored while it swings
        TestScene.Frames(30);
        // A midway angle between 10 and 80 degrees after 10 frames shows the swing is spread over
        // frames and was not cut short by the second call.
        Assert.InRange(midway, 10f, 80f);
        Assert.Equal(90f, door.transform.localRotation.eulerAngles.y, 3);
        door.doAction();
        TestScene.Frames(40);
        Assert.Equal(0f, door.transform.localRotation.eulerAngles.y, 3);
    }

    [Fact]
    public void LookClampsPitchAndTurnsTheBody()
    {
        Look look = null;
        TestScene.Load(() =>
        {
            look = TestScene.Add<Look>("Player");
            look.mainCam = TestScene.Add<Camera>("Main", look.transform);
            look.photoCam = TestScene.Add<Camera>("Photo", look.transform);
            look.scoreCam = TestScene.Add<Camera>("Score", look.transform);
            look.mouseSensitivity = 100f;
        });
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // At sensitivity 100 this mouse Y input pushes the pitch past its limit, so the assert
        // expects it held at exactly 90 degrees, with the score camera copying the main camera.
        Engine.Command("axis Mouse Y -10 2");
        Assert.Equal(90f, look.mainCam.transform.localRotation.eulerAngles.x, 2);
        Assert.Equal(look.mainCam.transform.localRotation, look.scoreCam.transform.localRotation);
        Engine.Command("axis Mouse X 3 1");
        Assert.InRange(look.transform.eulerAngles.y, 280f, 320f);
        look.enabled = false;
        // Disabling the component is expected to give the cursor back as Confined rather than
        // Locked.
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
    }
}
