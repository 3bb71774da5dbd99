using System;
using System.IO;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

[Collection("engine")]
public class ServicesTests
{
    [Fact]
    public void FoxOnAWalkableBoxFleesFromThePlayerAndAnimatesItsSpeed()
    {
        Fox fox = null;
        Animator animator = null;
        Transform player = null;
        TestScene.Load(() =>
        {
            TestScene.Add<NavMeshArea>("Ground").size = new Vector3(200, 0, 200);
            player = TestScene.Add<PlayerMovement>("Player").transform;
            player.GetComponent<PlayerMovement>().enabled = false;
            player.position = new Vector3(60, 0, 0);
            fox = TestScene.Add<Fox>("Fox");
            fox.agent = fox.gameObject.AddComponent<NavMeshAgent>();
            fox.gameObject.AddComponent<species>().speciesTag = 1;
            fox.gameObject.AddComponent<FoxAnimation>();
            animator = fox.gameObject.AddComponent<Animator>();
            fox.hasPackBehaviour = false;
            fox.dayTimer = 600; // midday: awake
        });
        TestScene.Frames(10);
        Assert.False(fox.runningAway);
        Assert.Equal(Vector3.zero, fox.transform.position);

        player.position = new Vector3(5, 0, 0);
        TestScene.Frames(1);
        Assert.True(fox.runningAway);
        TestScene.Frames(14);
        Assert.NotEqual(Vector3.zero, fox.transform.position);
        Assert.Equal(0f, fox.transform.position.y, 4);
        Assert.True(animator.GetFloat("speedPercent") > 0f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SaveWrittenByDirectorLoadsBackWithPhotosMoneyAndPosition()
    {
        string dir = Path.Combine(Path.GetTempPath(), "save-test-" + Guid.NewGuid().ToString("N"));
        string old = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        try
        {
            Director director = null;
            PhotoTakerNew camera = null;
            void Build()
            {
                var player = new GameObject("Player");
                player.transform.position = new Vector3(10, 0, 5);
                var stats = player.AddComponent<Statistics>();
                var upgrades = player.AddComponent<playerUpgrades>();
                upgrades.clockObject = TestScene.Add<Transform>("Clock", player.transform).gameObject;
                var shop = player.AddComponent<UpgradesScript>();
                shop.enabled = false;
                shop.playerUpgrades = upgrades;
                player.AddComponent<AreaRequirements>().enabled = false;
                camera = TestScene.Add<Camera>("PhotoCam", player.transform).gameObject.AddComponent<PhotoTakerNew>();
                camera.playerUpgrades = upgrades;
                camera.capacityText = TestScene.Add<Text>("Capacity", player.transform);
                camera.moneyText = TestScene.Add<TextMeshProUGUI>("Money", player.transform);
                var unused = TestScene.Add<Transform>("Unused", player.transform).gameObject;
                unused.SetActive(false);
                stats.photoTaker = camera;
                stats.laptopInteract = unused.AddComponent<LaptopInteraction>();
                stats.generalControls = unused.AddComponent<GeneralControls>();
                director = TestScene.Add<Director>("Director");
            }
            TestScene.Load(Build);
            TestScene.Frames(2);
            var album = camera.GetCamAlbum();
            album.Money = 250;
            album.Add(new PhotoObject(new Texture2D(4, 4), 42, 3, new Vector3(1, 2, 3), true));
            GameObject.Find("Player").transform.position = new Vector3(7, 1, 3);
            director.SaveGame();
            Assert.Empty(Engine.Errors);

            TestScene.Load(Build);
            Assert.Equal(new Vector3(7, 1, 3), GameObject.Find("Player").transform.position);
            TestScene.Frames(2);
            var loaded = camera.GetCamAlbum();
            Assert.Equal(250, loaded.Money);
            var photo = Assert.Single(loaded.photos);
            Assert.Equal(42, photo.score);
            Assert.Equal(3, photo.quality);
            Assert.Equal(new Vector3(1, 2, 3), photo.loc);
            Assert.True(File.Exists(photo.fileName));
            Assert.Empty(Engine.Errors);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", old);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void ClickingAButtonRunsItsListenersAndScreenShowsTheNewText()
    {
        ShowSettingValues settings = null;
        TestScene.Load(() =>
        {
            var canvas = TestScene.Add<Canvas>("Canvas");
            settings = TestScene.Add<ShowSettingValues>("Settings", canvas.transform);
            settings.masterValue = TestScene.Add<TextMeshProUGUI>("MasterValue", settings.transform);
            settings.masterValue.text = "1.00";
            var button = TestScene.Add<Button>("Half", settings.transform);
            TestScene.Add<TextMeshProUGUI>("Label", button.transform).text = "Half volume";
            button.onClick.AddListener(() => settings.setMasterValue(0.5f));
        });
        Assert.Contains("Canvas/Settings/MasterValue: 1.00", Screen.Show());
        Engine.Command("click Canvas/Settings/Half");
        string screen = Screen.Show();
        Assert.Contains("Canvas/Settings/MasterValue: " + string.Format("{0:N2}", 0.5f), screen);
        Assert.Contains("Canvas/Settings/Half/Label: Half volume", screen);
    }

    [Fact]
    public void SettingASliderSetsTheMixerVolumeAndShowsTheValue()
    {
        var mixer = new UnityEngine.Audio.AudioMixer();
        TestScene.Load(() =>
        {
            var canvas = TestScene.Add<Canvas>("Canvas");
            var volume = TestScene.Add<SetVolume>("Settings", canvas.transform);
            volume.mixer = mixer;
            var shown = volume.gameObject.AddComponent<ShowSettingValues>();
            shown.masterValue = TestScene.Add<TextMeshProUGUI>("MasterValue", volume.transform);
            var slider = TestScene.Add<Slider>("Master", volume.transform);
            slider.minValue = 0.0001f;
            slider.value = 1f;
            slider.onValueChanged.AddListener(volume.SetMaster);
            slider.onValueChanged.AddListener(shown.setMasterValue);
        });
        Engine.Command("set Canvas/Settings/Master 0.1");
        Assert.True(mixer.GetFloat("MasterVolume", out float db));
        Assert.Equal(-20f, db, 3);
        Assert.Contains("Canvas/Settings/MasterValue: " + string.Format("{0:N2}", 0.1f), Screen.Show());
    }

    [Fact]
    public void AnimatorWithDestroyTextOnExitRemovesItsObjectAfterItsStateLength()
    {
        GameObject prefab = null;
        TestScene.Load(() =>
        {
            prefab = new GameObject("Quality");
            var animator = prefab.AddComponent<Animator>();
            animator.behaviours.Add(ScriptableObject.CreateInstance<DestroyTextOnExit>());
            animator.stateLength = 1f;
            Engine.MakePrefab(prefab);
        });
        var popup = UnityEngine.Object.Instantiate(prefab);
        TestScene.Frames(8, 0.1f);
        Assert.True(popup != null);
        TestScene.Frames(4, 0.1f);
        Assert.True(popup == null);
        Assert.True(prefab != null);
    }
}
