using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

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
        Engine.Command("axis Mouse Y -10 2");
        Assert.Equal(90f, look.mainCam.transform.localRotation.eulerAngles.x, 2);
        Assert.Equal(look.mainCam.transform.localRotation, look.scoreCam.transform.localRotation);
        Engine.Command("axis Mouse X 3 1");
        Assert.InRange(look.transform.eulerAngles.y, 280f, 320f);
        look.enabled = false;
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
    }

    [Fact]
    public void InstantiatePointsCopiedReferencesAtTheCopies()
    {
        TeleporterScript prefab = null;
        GameObject player = null;
        TestScene.Load(() =>
        {
            player = new GameObject("Player");
            prefab = TestScene.Add<TeleporterScript>("Teleporter");
            prefab.TeleportTarget = TestScene.Add<Transform>("Target", prefab.transform);
            prefab.TeleportTarget.localPosition = new Vector3(5, 0, 0);
            prefab.TeleportPlayer = player;
            Engine.MakePrefab(prefab.gameObject);
        });
        Assert.Null(Object.FindObjectOfType<TeleporterScript>());
        var copy = Object.Instantiate(prefab, new Vector3(100, 0, 0), Quaternion.identity);
        Assert.Same(copy.transform.GetChild(0), copy.TeleportTarget);
        Assert.Same(player, copy.TeleportPlayer);
        copy.doAction();
        Assert.Equal(new Vector3(105, 2, 0), player.transform.position);
    }

    [Fact]
    public void DestroyAndLoadSceneTakeEffectAtTheEndOfTheFrame()
    {
        Engine.RegisterScene("other", () => new GameObject("Other"));
        TestScene.Load(() => new GameObject("Door").AddComponent<DoorAction>());
        var door = GameObject.Find("Door");
        Object.Destroy(door);
        UnityEngine.SceneManagement.SceneManager.LoadScene("other");
        Assert.True(door != null);
        Assert.NotNull(GameObject.Find("Door"));
        TestScene.Frames(1);
        Assert.True(door == null);
        Assert.Equal("other", Engine.SceneName);
        Assert.NotNull(GameObject.Find("Other"));
    }
}
