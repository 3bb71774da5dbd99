// The game scene, part 1: the player, its cameras, sounds and UI (see ../shared/SCENES.md).
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using static Kit;

/// <summary>Builds the game scene: the Director, then the player with its UI (so that its scripts run
/// first each frame), then the world.</summary>
sealed partial class GameScene
{
    /// <summary>The village where new accounts start (TitleScreen.Register), on the ground's top.</summary>
    static readonly Vector3 Village = new Vector3(1048, 96, 940);
    /// <summary>
    /// Eye height above the player's origin. All three cameras and the flashlight share it, so they
    /// see from one point.
    /// </summary>
    static readonly Vector3 Eye = new Vector3(0, 0.6f, 0);
    /// <summary>
    /// This index order is shared with the pickaxes array and with World.cs's Landing, Centre and
    /// Walls. Entry i of each belongs to the same area.
    /// </summary>
    static readonly string[] Areas = { "Jungle", "Beach", "Mythical", "Mountain" };

    GameObject player;
    PlayerMovement movement;
    Look look;
    GeneralControls controls;
    Statistics statistics;
    playerUpgrades upgrades;
    Camera mainCam, photoCam, scoreCam;
    RenderTexture photoTexture;
    PhotoTakerNew photoTaker;
    ZoomControl zoom;
    Canvas hud, overlay, shutter, inventory, laptopUI;
    Text capacity, zoomText, flashText;
    TextMeshProUGUI money;
    PicInventoryController picInventory;
    PicsOnLaptop pics;
    Button photosButton;
    UpgradesScript shop;
    AreaRequirements areas;
    /// <summary>
    /// Filled in BuildLaptopUI and read in BuildInteractables for the barriers, so the laptop UI
    /// must exist before the world is built.
    /// </summary>
    readonly ShowExplanation[] pickaxes = new ShowExplanation[4];
    PauseMenu pause;

    public void Build()
    {
        // BuildWorld reads player, hud, laptopUI, pics, areas and the pickaxes, so it has to
        // follow BuildPlayer.
        Obj("Director").AddComponent<Director>();
        BuildPlayer();
        BuildWorld();
    }

    void BuildPlayer()
    {
        player = Obj("Player", null, Village + Vector3.up, PlayerLayer); // its foot on the ground
        player.tag = "Player";
        var p = player.transform;
        var body = player.AddComponent<CharacterController>();
        movement = player.AddComponent<PlayerMovement>();
        look = player.AddComponent<Look>();
        controls = player.AddComponent<GeneralControls>();
        statistics = player.AddComponent<Statistics>();
        upgrades = player.AddComponent<playerUpgrades>();

        mainCam = Cam("MainCamera", p);
        mainCam.tag = "MainCamera";
        mainCam.gameObject.AddComponent<AudioListener>();
        photoCam = Cam("PhotoCamera", p);
        // One 256 by 256 texture with a 24-bit depth buffer. The same object goes to SetAspect and
        // SetOverlay, so replacing it here means replacing it for both.
        photoCam.targetTexture = photoTexture = new RenderTexture(256, 256, 24);
        photoTaker = photoCam.gameObject.AddComponent<PhotoTakerNew>();
        // The shutter sound must not play when the camera wakes, only when it is played.
        Audio(photoCam.gameObject, Clip("Shutter", 0.3f)).playOnAwake = false;
        photoCam.gameObject.AddComponent<SetAspect>().photoTexture = photoTexture;
        scoreCam = Cam("ScoreCamera", p);
        scoreCam.targetTexture = new RenderTexture(256, 256, 24); // rays over the photo's square
        scoreCam.gameObject.AddComponent<RayCasting>().precision = 40;
        var flashlight = Obj("Flashlight", p, Eye).AddComponent<Light>();
        // Starts off, which matches the overlay's "OFF" flash text.
        flashlight.enabled = false;

        var music = Obj("Music", p);
        Audio(music).volume = 0.8f;
        var mc = music.AddComponent<MusicController>();
        mc.beginnerMusic = Tracks("Village");
        mc.mountainMusic = Tracks("Mountain");
        mc.mythicalForestMusic = Tracks("Mythical Forest");
        mc.desertMusic = Tracks("Desert");
        mc.jungleMusic = Tracks("Jungle");
        var steps = Obj("Footsteps", p);
        Audio(steps).loop = true;
        // Index 2, Wood steps, lines up with materialTag 2 on the WoodenFloor trigger in World.cs,
        // so keep this order.
        steps.AddComponent<PlayerSoundController>().sounds =
            new List<AudioClip> { Clip("Grass steps", 1), Clip("Gravel steps", 1), Clip("Wood steps", 1) };

        var help = Cnv("HelpScreen", p);
        var hs = help.gameObject.AddComponent<HelpScreen>();
        hs.infill = Img("Infill", help.transform).gameObject;
        // The tabs are added in this order: Moving, Camera, Using.
        hs.tabs.Add(Txt("Moving", help.transform, "W A S D walk, Shift sprint, Ctrl crouch, Space jump, mouse look around").gameObject);
        hs.tabs.Add(Txt("Camera", help.transform, "Right mouse raises the camera, left mouse takes a photo, scroll zooms, F flash, I inventory").gameObject);
        hs.tabs.Add(Txt("Using", help.transform, "E uses the laptop, doors, lamps, notes and teleporters; Escape closes or pauses; H help, Tab next page").gameObject);
        // Created before BuildPauseMenu, whose zoom slider calls into it.
        zoom = Obj("ZoomControl", p).AddComponent<ZoomControl>();

        // These three create hud, overlay, shop, pause, areas and the texts wired below, so they
        // run before the wiring. BuildLaptopUI must precede BuildPauseMenu, which reads shop and
        // areas.
        BuildHud(p);
        BuildLaptopUI(p);
        BuildPauseMenu(p);

        movement.controller = body;
        // Only the Default layer's bit is set. Default is Unity's layer 0, which gives a mask of
        // 1.
        movement.groundMask = 1 << LayerMask.NameToLayer("Default");
        movement.mainCam = mainCam;
        movement.HUD = hud;
        movement.playerUpgrades = upgrades;
        movement.speed = 4;
        // Keep this in step with the MouseSensitivity slider's start value and label (100) in
        // BuildPauseMenu.
        look.mouseSensitivity = 100;
        look.mainCam = mainCam;
        look.photoCam = photoCam;
        look.scoreCam = scoreCam;
        controls.playerUpgrades = upgrades;
        controls.laptopUpgrades = shop;
        controls.PauseMenu = pause;
        controls.mainCam = mainCam;
        controls.photoCam = photoCam;
        controls.scoreCam = scoreCam;
        controls.cameraOverlay = overlay;
        controls.shutter = shutter;
        controls.inventory = inventory;
        controls.flashlight = flashlight;
        controls.movement = movement;
        controls.flashText = flashText;
        controls.look = look;
        controls.picInventoryController = picInventory;
        controls.playerTransform = p;
        controls.flashTime = 0.3f;
        controls.shutterTime = 0.8f;
        statistics.photoTaker = photoTaker;
        statistics.generalControls = controls;
        upgrades.playerTransform = p;
        upgrades.laptopUpgrades = shop;
        photoTaker.playerUpgrades = upgrades;
        photoTaker.scoreCam = scoreCam;
        photoTaker.player = player;
        photoTaker.capacityText = capacity;
        photoTaker.moneyText = money;
        zoom.playerUpgrades = upgrades;
        zoom.scoreCam = scoreCam;
        zoom.photoCam = photoCam;
        zoom.cameraOverlay = overlay;
        zoom.controls = controls;
        // Keep this in step with the ZoomSensitivity slider's start value and label (30).
        zoom.scrollSensitivity = 30;
        zoom.initialFOV = 60;
        zoom.zoomText = zoomText;
    }

    static Camera Cam(string name, Transform player) => Obj(name, player, Eye).AddComponent<Camera>();
    /// <summary>
    /// One clip per area, named after it: "Jungle" gives "Jungle theme".
    /// </summary>
    static List<AudioClip> Tracks(string area) => new List<AudioClip> { Clip(area + " theme", 120) };

    /// <summary>The HUD, the camera overlay, the shutter and the inventory.</summary>
    void BuildHud(Transform p)
    {
        hud = Cnv("HUD", p);
        money = Tmp("Money", hud.transform, "0");
        capacity = Txt("Capacity", hud.transform, "");
        var prompter = Ui("Prompter", hud.transform).AddComponent<Prompter>();
        Set(prompter, "iImage", Img("Icon", prompter.transform).gameObject);
        foreach (var icon in new[] { "neutral", "door", "light", "laptop" }) Set(prompter, icon, Blank(icon + " icon"));
        var teletext = Ui("Teletext", hud.transform).AddComponent<Teletext>();
        var note = Img("Note", teletext.transform);
        teletext.noteObject = note.gameObject;
        teletext.title = Txt("Title", note.transform, "");
        teletext.description = Txt("Description", note.transform, "");
        teletext.y_note = Blank("yellow note");
        teletext.b_note = Blank("blue note");
        teletext.g_note = Blank("gray note");
        // This needs upgrades, so BuildHud must run after the player's components are added.
        upgrades.clockObject = Img("Clock", hud.transform, Blank("clock")).gameObject;

        // Starts disabled, like the shutter and the inventory. GeneralControls and ZoomControl are
        // given this canvas.
        overlay = Cnv("CameraOverlay", p, enabled: false);
        ((RectTransform)overlay.transform).sizeDelta = new Vector2(1920, 1080);
        var so = overlay.gameObject.AddComponent<SetOverlay>();
        so.left = (RectTransform)Img("Left", overlay.transform).transform;
        so.right = (RectTransform)Img("Right", overlay.transform).transform;
        so.photoTexture = photoTexture;
        so.mainCam = mainCam;
        // ZoomControl also reads this in BuildPlayer, so this must run before that wiring. "1.0x"
        // is the unzoomed start.
        so.zoomText = zoomText = Txt("Zoom", overlay.transform, "1.0x");
        so.capText = Txt("Capacity", overlay.transform, "");
        so.flash = flashText = Txt("Flash", overlay.transform, "OFF");

        shutter = Cnv("Shutter", p, enabled: false);
        Img("Black", shutter.transform);

        inventory = Cnv("Inventory", p, enabled: false);
        picInventory = inventory.gameObject.AddComponent<PicInventoryController>();
        picInventory.photoTaker = photoTaker;
        var scroll = Ui("ScrollView", inventory.transform).AddComponent<ScrollRect>();
        scroll.content = (RectTransform)Ui("Content", scroll.transform).transform;
        scroll.content.gameObject.AddComponent<GridLayoutGroup>();
        // Built with no parent and handed over as the framePrefab template, not placed in the
        // inventory itself.
        var frame = Ui("Frame", null);
        Img("Photo", frame.transform);
        Btn("Delete", frame.transform, "Delete");
        Set(picInventory, "framePrefab", Prefab(frame));
    }

    /// <summary>The laptop's screen: photos, upgrades shop and area unlocks.</summary>
    void BuildLaptopUI(Transform p)
    {
        laptopUI = Cnv("Laptop", p, enabled: false);
        var screen = Ui("Screen", laptopUI.transform).transform;
        var photos = Ui("PhotosPage", screen).transform;
        var grid = Ui("PhotoGrid", Ui("PhotoList", photos).transform); // 4 levels below the canvas: the popup's parent
        pics = grid.AddComponent<PicsOnLaptop>();
        pics.Web = grid.AddComponent<Web>();
        pics.photoTaker = photoTaker;
        pics.qualityTextParent = laptopUI.transform;
        // Like the inventory frame, this is a parentless template, given to PicsOnLaptop as
        // imageExample.
        var photo = Ui("Photo", null);
        photo.AddComponent<RawImage>();
        Btn("Delete", photo.transform, "Delete");
        Btn("Sell", photo.transform, "Sell");
        Btn("Upload", photo.transform, "Sell and upload");
        pics.imageExample = Prefab(photo);
        var quality = Ui("Quality", null);
        quality.AddComponent<TextMeshProUGUI>();
        Anim(quality, 2f, ScriptableObject.CreateInstance<DestroyTextOnExit>());
        pics.qualityBlock = Prefab(quality);
        pics.sellAllButton = Btn("SellAll", photos, "Sell all");
        photosButton = Btn("PhotosButton", screen, "Photos", pics.ShowPictures);

        var page = Ui("UpgradesPage", screen).transform;
        shop = page.gameObject.AddComponent<UpgradesScript>();
        shop.playerUpgrades = upgrades;
        shop.photoTaker = photoTaker;
        // A shop row: its detail text (if it has one), its price and its Buy button.
        static (TextMeshProUGUI, TextMeshProUGUI, Button) Row(Transform page, string name, string detail, UnityAction buy)
        {
            var row = Ui(name, page).transform;
            // Flash and Clock pass a null detail, so the first item is null and their assignments
            // below discard it.
            return (detail == null ? null : Tmp(detail, row), Tmp("Price", row), Btn("Buy", row, "Buy", buy));
        }
        (shop.newRollAmount, shop.rollPrice, shop.rollBuyButton) = Row(page, "CameraRoll", "Amount", shop.buyCamRoll);
        (shop.newZoomAmount, shop.zoomPrice, shop.zoomBuyButton) = Row(page, "Zoom", "Amount", shop.buyZoom);
        (_, shop.flashPrice, shop.flashBuyButton) = Row(page, "Flash", null, shop.buyFlash);
        (shop.newShutterTime, shop.shutterPrice, shop.shutterBuyButton) = Row(page, "Shutter", "Time", shop.buyShutter);
        (shop.newSpeed, shop.speedPrice, shop.speedBuyButton) = Row(page, "Speed", "Amount", shop.buySpeed);
        (_, shop.clockPrice, shop.clockBuyButton) = Row(page, "Clock", null, shop.buyClock);

        // The ShowExplanations before AreaRequirements, whose Start sets their requirements.
        page = Ui("AreasPage", screen).transform;
        // Index i matches Areas[i]. AreaRequirements takes them as green, yellow, purple and blue,
        // so Jungle is green and Mountain is blue.
        var panels = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            var se = pickaxes[i] = Img(Areas[i], page).gameObject.AddComponent<ShowExplanation>();
            se.explanation = panels[i] = Img(Areas[i] + "Explanation", page).gameObject;
            se.player = player;
            se.photoTaker = photoTaker;
            se.costText = Tmp("Cost", panels[i].transform);
            se.generalText = Tmp("Requirements", panels[i].transform);
            se.reqProgress = Tmp("Progress", panels[i].transform);
            // The button is a child of the area's icon, not of its explanation panel.
            se.buyButton = Btn("Unlock", se.transform, "Unlock", se.Buy);
        }
        areas = page.gameObject.AddComponent<AreaRequirements>();
        (areas.explanationGreenPickaxe, areas.explanationYellowPickaxe, areas.explanationPurplePickaxe, areas.explanationBluePickaxe) =
            (panels[0], panels[1], panels[2], panels[3]);
        (areas.greenPickaxeScript, areas.yellowPickaxeScript, areas.purplePickaxeScript, areas.bluePickaxeScript) =
            (pickaxes[0], pickaxes[1], pickaxes[2], pickaxes[3]);
    }

    /// <summary>
    /// Each entry is "field/value": the part before the slash names a StatField and the part after
    /// names its value text. "yeti/yetiValue" gives "StatField (yeti)" holding "yetiValue". An
    /// entry without a slash throws in BuildPauseMenu.
    /// </summary>
    static readonly string[] StatFields =
    {
        "totalmoney/TotalMoneyValue", "totalphotos/TotalPhotosValue", "totalSold/TotalSoldValue", "totalDeleted/TotalDeletedValue",
        "highscorePhoto/HighScorePhotoValue", "maxAnimalPhoto/maxAnimalPhotoValue", "timesLaptopOpened/timesLaptopOpenedValue",
        "timesInventoryOpened/timesInventoryOpenedValue", "yeti/yetiValue", "fox/foxValue", "deer/deerValue", "dove/doveValue",
        "spider/spiderValue", "giraffe/giraffeValue", "tiger/tigerValue", "horse/horseValue", "snake/snakeValue",
        "polarBear/polarBearValue", "penguin/penguinValue", "cat/catValue",
    };

    /// <summary>The pause menu with its statistics and settings panels.</summary>
    void BuildPauseMenu(Transform p)
    {
        // The canvas itself stays enabled; its three panels start inactive.
        var menu = Cnv("PauseMenu", p).transform;
        pause = menu.gameObject.AddComponent<PauseMenu>();
        pause.Web = menu.gameObject.AddComponent<Web>();
        pause.pauseMenuUI = Ui("PausePanel", menu, active: false);
        Anim(pause.pauseMenuUI);
        Btn("Resume", pause.pauseMenuUI.transform, "Resume", pause.ResumeGame);
        Btn("Stats", pause.pauseMenuUI.transform, "Statistics", pause.OpenStats);
        Btn("Settings", pause.pauseMenuUI.transform, "Settings", pause.OpenSettings);
        Btn("Quit", pause.pauseMenuUI.transform, "Save and quit", pause.QuitGame);

        pause.statsUI = Ui("StatsPanel", menu, active: false);
        var background = Ui("Background", pause.statsUI.transform).transform;
        foreach (var path in StatFields)
        {
            var parts = path.Split('/');
            Tmp(parts[1], Ui("StatField (" + parts[0] + ")", background).transform, "0");
        }
        Btn("Close", pause.statsUI.transform, "Close", pause.CloseStats);

        pause.settingsUI = Ui("SettingsPanel", menu, active: false);
        var s = pause.settingsUI.transform;
        var show = s.gameObject.AddComponent<ShowSettingValues>();
        var volume = s.gameObject.AddComponent<SetVolume>();
        volume.mixer = new AudioMixer { name = "Mixer" };
        // Each slider's label repeats its start value, and BuildPlayer's fields (sensitivity 100,
        // scroll 30) must agree with it.
        show.mouseSensValue = Tmp("Value", Sld("MouseSensitivity", s, 10, 500, 100, look.setSensitivity, show.setMouseSensValue).transform, "100");
        show.zoomSensValue = Tmp("Value", Sld("ZoomSensitivity", s, 1, 100, 30, zoom.setZoomSens, show.setZoomSensValue).transform, "30");
        show.masterValue = Tmp("Value", Sld("MasterVolume", s, 0.0001f, 1, 1, volume.SetMaster, show.setMasterValue).transform, "1.00");
        show.musicValue = Tmp("Value", Sld("MusicVolume", s, 0.0001f, 1, 1, volume.SetMusic, show.setMusicValue).transform, "1.00");
        show.soundValue = Tmp("Value", Sld("SoundVolume", s, 0.0001f, 1, 1, volume.SetSound, show.setSoundValue).transform, "1.00");
        var reset = Ui("ResetZoomOnQuit", s).AddComponent<Toggle>();
        Tmp("Text", reset.transform, "Reset the zoom when the camera is lowered");
        reset.onValueChanged.AddListener(zoom.setResetZoomOnQuit);
        Btn("Close", s, "Close", pause.CloseSettings);

        // This gets the HUD's GameObject, whereas movement gets the Canvas itself.
        pause.HUD = hud.gameObject;
        pause.Statistics = statistics;
        pause.playerTransform = p;
        pause.laptopUpgrades = shop;
        pause.areaReqs = areas;
    }
}
