// The game scene, part 2: the world around the village (see ../shared/SCENES.md).
using UnityEngine;
using UnityEngine.AI;
using static Kit;

sealed partial class GameScene
{
    // Per area (Jungle, Beach, Mythical, Mountain): where its teleporter lands, its centre, and its barrier wall.
    static readonly Vector3[] Landing = { new(1500, 96, 1200), new(1100, 96, 500), new(700, 96, 600), new(760, 96, 1100) };
    /// <summary>
    /// Centre[i] is where area i's AreaMarker sits. Landing[i] holds both its TPMarker and its
    /// SpawnTarget.
    /// </summary>
    static readonly Vector3[] Centre = { new(1560, 96, 1300), new(1100, 96, 480), new(700, 96, 550), new(700, 96, 1100) };
    /// <summary>
    /// Each wall is 6 high and centred at y 99, so it spans 96 to 102 on the ground's top. The
    /// walls meet: Jungle runs z 1040..1418 at x 1420, Beach runs x 832..1420 at z 580, and
    /// Mythical (z 400..700) and Mountain (z 700..1418) both sit at x 832.
    /// </summary>
    static readonly (Vector3 at, Vector3 size)[] Walls =
    {
        (new(1420, 99, 1229), new(1, 6, 378)), (new(1126, 99, 580), new(588, 6, 1)),
        (new(832, 99, 550), new(1, 6, 300)), (new(832, 99, 1059), new(1, 6, 718)),
    };

    void BuildWorld()
    {
        // Ground: x 600..1700, z 400..1600 (all five music areas), its top at y 96.
        var ground = Obj("Ground", null, new Vector3(600, 96, 400));
        // The centre offset (550, -1, 600) puts the 1100 by 2 by 1200 box at x 600..1700, y
        // 94..96, z 400..1600.
        Box(ground, new Vector3(1100, 2, 1200), new Vector3(550, -1, 600));
        var terrain = Obj("Terrain", null, new Vector3(600, 0, 400)).AddComponent<Terrain>();
        terrain.height = 96;
        terrain.gameObject.AddComponent<CustomRenderDis>();
        var walkable = ground.AddComponent<NavMeshArea>();
        // Covers the same x and z as the ground box.
        walkable.center = new Vector3(550, 0, 600);
        walkable.size = new Vector3(1100, 0, 1200);

        var sun = Obj("Sun", null, Village + new Vector3(0, 100, 0));
        sun.transform.rotation = Quaternion.Euler(50, -30, 0);
        sun.AddComponent<Light>();
        sun.AddComponent<LowPolyRocks_SunControl>().sunRotationSpeed_x = 0.1f;
        var clouds = Obj("Clouds", null, Village + new Vector3(0, 80, 0)).AddComponent<LowPolyRocks_CloudsControl>();
        (clouds.cloudsMoveSpeed_x, clouds.cloudsMoveSpeed_z) = (0.5f, 0.2f);
        var fire = Obj("Campfire", null, Village + new Vector3(-5, 0.5f, -5));
        fire.AddComponent<Light>();
        fire.AddComponent<LowPolyRocks_FireLightControl>();
        // 114 below the village is y -18, under the ground's top at 96.
        Obj("Ocean", null, Village + new Vector3(0, -114, 0)).AddComponent<FollowPlayer>();

        BuildInteractables();
        BuildAnimals();
    }

    /// <summary>A parent holding a trigger box (layer 2, ActionTrigger) on the side the player comes from.</summary>
    static Transform Group(string name, Transform parent, Vector3 at, Prompter.interactionType type, Vector3 side)
    {
        var group = Obj(name, parent, at).transform;
        // On the Ignore Raycast layer, so ray casts with the default mask pass through the
        // trigger.
        var trigger = Obj("Trigger", group, Vector3.zero, IgnoreRaycast);
        // The box is offset two units toward the given side, at half its height. A side of
        // -forward gives a centre of (0, 1.5, -2): a 4 by 3 by 4 box from z -4 to 0, standing on
        // the group's base.
        Box(trigger, new Vector3(4, 3, 4), side * 2 + new Vector3(0, 1.5f, 0), trigger: true);
        trigger.AddComponent<ActionTrigger>().interactionType = type;
        return group;
    }

    /// <summary>An interactable box on layer 6 at eye height.</summary>
    static GameObject Thing(string name, Transform group, Vector3 size)
    {
        // 1.5 above the group, the middle of the 3-high trigger.
        var go = Obj(name, group, new Vector3(0, 1.5f, 0), Interactable);
        Box(go, size);
        return go;
    }

    void BuildInteractables()
    {
        // Around the village: the laptop 7 units north, a door east, a lamp south, a note west.
        var desk = Group("LaptopDesk", null, Village + new Vector3(0, 0, 7), Prompter.interactionType.laptop, -Vector3.forward);
        var laptop = Thing("Laptop", desk, new Vector3(1.2f, 0.6f, 0.8f)).AddComponent<LaptopInteraction>();
        laptop.player = player;
        laptop.laptopUI = laptopUI;
        laptop.HUD = hud;
        laptop.Inventory = inventory;
        laptop.interactionDistance = 3;
        laptop.picsOnLaptopScript = pics;
        laptop.photosButton = photosButton;
        statistics.laptopInteract = laptop;
        controls.LaptopInteraction = laptop;
        var floor = Obj("WoodenFloor", null, Village + new Vector3(0, 1.5f, 5), IgnoreRaycast);
        // Covers x -4..4, z 2..8 and y 96..99 around the village, which takes in the desk at z 7.
        Box(floor, new Vector3(8, 3, 6), trigger: true);
        floor.AddComponent<SoundTag>().materialTag = 2;

        var house = Group("House", null, Village + new Vector3(7, 0, 0), Prompter.interactionType.door, Vector3.left);
        var door = Obj("Door", house, new Vector3(0, 0, -0.6f), Interactable); // pivot at the hinge
        // The door object sits 0.6 back and its box is offset 0.6 forward. The box therefore spans
        // z -0.6..0.6 of the house, with the object's origin on one edge.
        Box(door, new Vector3(0.2f, 2.5f, 1.2f), new Vector3(0, 1.25f, 0.6f));
        door.AddComponent<DoorAction>();

        var lampPost = Group("LampPost", null, Village + new Vector3(0, 0, -7), Prompter.interactionType.light, Vector3.forward);
        var lamp = Obj("Lamp", lampPost, new Vector3(1.5f, 2.5f, 0));
        var off = new Material("Lamp off");
        // The same Material object is the renderer's second slot and LightController's off, so
        // they must stay one instance.
        lamp.AddComponent<Renderer>().materials = new[] { new Material("Lamp body"), off };
        var lc = lamp.AddComponent<LightController>();
        Set(lc, "emission", new Material("Lamp glow"));
        Set(lc, "off", off);
        // Starts disabled, matching the off material.
        Obj("Light", lamp.transform).AddComponent<Light>().enabled = false;
        Thing("Switch", lampPost, new Vector3(0.5f, 0.6f, 0.2f)).AddComponent<LightAction>().lamp = lc;

        var board = Group("NoteBoard", null, Village + new Vector3(-7, 0, 0), Prompter.interactionType.hand, Vector3.right);
        var note = ScriptableObject.CreateInstance<Note>();
        (note.name, note.colour, note.title) = ("Welcome", Note.noteType.yellow, "Welcome to the village");
        note.description = "Photograph the animals, sell the photos on the laptop and buy upgrades. A fox sleeps north-west of here.";
        Thing("Note", board, new Vector3(0.2f, 1, 1)).AddComponent<NoteAction>().note = note;

        // Per area: its barrier, its border, and its teleporters with the switch that enables them
        // (a row north of the laptop; the village pads appear 10 units south of their switch).
        var barriers = Obj("Barriers").transform;
        var borders = Obj("Borders");
        var visibility = borders.AddComponent<BorderVisibility>();
        var teleporters = Obj("Teleporters").transform;
        for (int i = 0; i < 4; i++)
        {
            var barrier = Obj(Areas[i], barriers).transform;
            Box(Obj("Wall", barrier, Walls[i].at), Walls[i].size);
            pickaxes[i].barriers = barrier.gameObject;

            var area = Obj(Areas[i], teleporters).transform;
            // The switches are 6 apart: x 1050, 1056, 1062 and 1068 for areas 0 to 3.
            var x = Village.x + 2 + 6 * i;
            // z 960 is 20 north of the village and 13 north of the laptop at 947.
            var spawn = Thing("Switch", Group("Activator", area, new Vector3(x, 96, 960), Prompter.interactionType.hand, -Vector3.forward),
                new Vector3(1, 1, 0.4f)).AddComponent<TeleportSpawn>();
            spawn.areaIndex = i;
            spawn.SpawnPointbegin = Obj("SpawnBegin", area, new Vector3(x, 96, 950)).transform;
            spawn.SpawnPointtarget = Obj("SpawnTarget", area, Landing[i]).transform;
            // y 50 is 46 under the ground's top.
            spawn.Teleportbegin = Obj("Begin", area, new Vector3(x, 50, 950)).gameObject; // parked below the ground
            spawn.Teleporttarget = Obj("Target", area, new Vector3(x, 50, 956)).gameObject;
            var (begin, target) = (spawn.Teleportbegin.transform, spawn.Teleporttarget.transform);
            // Each arrival point is a child of the other teleporter, 3 units ahead of it, so it
            // moves along with that teleporter.
            Pad(begin, Obj("Arrival", target, new Vector3(0, 0, 3)).transform);
            Pad(target, Obj("Arrival", begin, new Vector3(0, 0, 3)).transform);
            spawn.TPmarker = Marker("TPMarker", area, Landing[i]);
            spawn.areaMarker = Marker("AreaMarker", area, Centre[i]);
            spawn.areaReqs = areas;
        }
        (visibility.jungleBorders, visibility.beachBorders, visibility.mythicalBorders, visibility.mountainBorders) =
            (Border(borders, 0), Border(borders, 1), Border(borders, 2), Border(borders, 3));
        visibility.innerBorders = Border(borders, -1);
        visibility.jungleBorderMaterial = new Material("Jungle border");
        visibility.beachBorderMaterial = new Material("Beach border");
        visibility.mythicalBorderMaterial = new Material("Mythical border");
        visibility.mountainBorderMaterial = new Material("Mountain border");
        visibility.innerBorderMaterial = new Material("Inner border");
        (visibility.fullVisibilityDistance, visibility.noVisibilityDistance) = (10, 30);
        (visibility.innerFullVisDist, visibility.innerNoVisDist) = (5, 15);
        visibility.playerTrans = player.transform;
    }

    /// <summary>A teleporter: its trigger and its pad (layer 6), which takes the player to the other one's arrival point.</summary>
    void Pad(Transform teleporter, Transform arrival)
    {
        var trigger = Obj("Trigger", teleporter, Vector3.zero, IgnoreRaycast);
        Box(trigger, new Vector3(4, 3, 4), new Vector3(0, 1.5f, 2), trigger: true);
        trigger.AddComponent<ActionTrigger>().interactionType = Prompter.interactionType.hand;
        var pad = Obj("Pad", teleporter, new Vector3(0, 1, 0), Interactable);
        Box(pad, new Vector3(1, 2, 1));
        var script = pad.AddComponent<TeleporterScript>();
        script.TeleportTarget = arrival;
        script.TeleportPlayer = player;
    }

    static CompassMarker Marker(string name, Transform area, Vector3 at)
    {
        var marker = Obj(name, area, at);
        // Markers start inactive.
        marker.SetActive(false);
        var m = marker.AddComponent<CompassMarker>();
        m.icon = Blank(name);
        return m;
    }

    /// <summary>A border (a trigger box, so it fades but does not block): along an area's wall, or the inner one.</summary>
    static Transform Border(GameObject borders, int area)
    {
        // The inner border runs at x 1420 from z 580 to 1040. It joins the Jungle wall's south end
        // and the Beach wall's east end.
        var (at, size) = area < 0 ? (new Vector3(1420, 99, 810), new Vector3(1, 6, 460)) : Walls[area];
        var parent = Obj(area < 0 ? "Inner" : Areas[area], borders.transform).transform;
        Box(Obj("Edge", parent, at), size, trigger: true);
        return parent;
    }

    void BuildAnimals()
    {
        // The fox sleeps 30 units north-west of the village (beyond its flee distance of 20).
        var foxAt = Village + new Vector3(-21, 0, 21);
        // An offset of 21 on both x and z gives a distance of about 29.7.
        var fox = Animal("Fox", foxAt, 1, 100, new Vector3(1, 1, 1.6f), 3.5f); // wider than the score rays are apart at 30 units
        var foxAI = fox.AddComponent<Fox>();
        foxAI.agent = fox.GetComponent<NavMeshAgent>();
        foxAI.dayTimer = 180; // its day starts at 3 am, when it sleeps whatever its random bed time
        fox.AddComponent<FoxAnimation>();
        fox.AddComponent<RotateHill>().originOffset = new Vector3(0, 0.5f, 0);
        Anim(Obj("Model", fox.transform));
        var sound = Obj("Sound", fox.transform);
        Audio(sound, Clip("Fox steps", 1)).loop = true;
        sound.AddComponent<AnimalSoundController>();
        // speciesTag 1, the fox's tag, placed at the fox's starting point.
        Obj("FoxDen", null, foxAt).AddComponent<SleepingPlace>().speciesTag = 1;

        var meadow = new Vector3(1100, 96, 1000);
        Deer(meadow);
        // speciesTag 2 matches the deer's species tag.
        Obj("DeerBed", null, meadow).AddComponent<SleepingPlace>().speciesTag = 2;
        var spawner = Obj("DeerSpawner", null, meadow).AddComponent<ObjectSpawner>();
        // A second deer built at the origin serves as the spawner's template; the one at the
        // meadow is live.
        spawner.Animal = Prefab(Deer(Vector3.zero));
        spawner.AnimalCount = 3;
        (spawner.minX, spawner.maxX, spawner.minZ, spawner.maxZ) = (1090, 1130, 990, 1030);

        // The yeti lives in the mountain area, far beyond its flee distance of 70.
        var yeti = Animal("Yeti", new Vector3(700, 96, 1000), 0, 500, new Vector3(1.5f, 3, 1.5f), 3);
        yeti.AddComponent<YetiController>().agent = yeti.GetComponent<NavMeshAgent>();
        var places = Obj("YetiPlaces").transform;
        string[] placeNames = { "Sleep", "Drink", "Walk", "Farm" };
        Vector3[] placeAt = { new(690, 96, 980), new(720, 96, 1040), new(650, 96, 1100), new(740, 96, 950) };
        // placeTag i follows placeNames: 0 Sleep, 1 Drink, 2 Walk, 3 Farm.
        for (int i = 0; i < 4; i++) Obj(placeNames[i], places, placeAt[i]).AddComponent<YetiPlaces>().placeTag = i;

        var birds = Obj("Birds");
        var nests = birds.AddComponent<create_nests>();
        nests.trees = Obj("Trees", birds.transform);
        foreach (var at in new Vector3[] { new(1062, 96, 928), new(1070, 96, 934), new(1066, 96, 920) }) Obj("Tree", nests.trees.transform, at);
        nests.birdNest = Obj("Nest", null, new Vector3(0, 4, 0)); // in the tree's crown
        nests.birdNest.AddComponent<bird_nest>();
        Box(nests.birdNest, new Vector3(0.6f, 0.3f, 0.6f));
        Prefab(nests.birdNest);
        nests.dove = Obj("Dove");
        Box(nests.dove, new Vector3(0.3f, 0.3f, 0.5f));
        var s = nests.dove.AddComponent<species>();
        (s.speciesTag, s.baseScore, s.multiplier) = (3, 40, 1);
        var ai = nests.dove.AddComponent<Bird_AI>();
        (ai.speed, ai.minIdleTime, ai.maxIdleTime, ai.searchRadius) = (4, 2, 6, 30);
        Anim(nests.dove);
        Prefab(nests.dove);
        nests.doveCount = 2;
    }

    /// <summary>An animal: a box collider, its species and a NavMeshAgent.</summary>
    static GameObject Animal(string name, Vector3 at, int tag, int baseScore, Vector3 size, float speed)
    {
        var go = Obj(name, null, at);
        // Offsetting the box by half its height puts its bottom at the animal's origin: the 3-high
        // yeti spans 0 to 3.
        Box(go, size, new Vector3(0, size.y / 2, 0));
        var s = go.AddComponent<species>();
        (s.speciesTag, s.baseScore, s.multiplier) = (tag, baseScore, 1);
        go.AddComponent<NavMeshAgent>().speed = speed;
        return go;
    }

    static GameObject Deer(Vector3 at)
    {
        var deer = Animal("Deer", at, 2, 60, new Vector3(0.8f, 1.6f, 1.8f), 3);
        deer.AddComponent<wanderingAnimal>().agent = deer.GetComponent<NavMeshAgent>();
        deer.AddComponent<DeerController>();
        Anim(Obj("Model", deer.transform));
        return deer;
    }
}
