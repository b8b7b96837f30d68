// Scene 1: Highland Run. The rider runs along z from its spawn at the origin to z = 300, its path
// at x = 0, the main camera 2 above it looking along z. The ground's top is at y = 0; barrels (1.2
// high) stand on it in two sets ahead of the rider, beside the path (3 to 5 off it), the first one
// 3 to its right at z = 40; the tilted spawn points face the rider, so their barrels roll toward it
// beside the path. The launcher beside the track throws its barrels across it. The scenery parts
// face -z, so they stream back past the rider.
using System.Collections.Generic;
using UnityEngine;
using static Kit;

/// <summary>
/// Builds the Highland Run scene from code. Build adds the sound objects, runs the UI, rider,
/// camera, bow, barrel and scenery builders, and ends with Host.WireByName. The builders must keep
/// this order, because later ones look up by name or type objects that earlier ones made. The
/// rider's hoMove holds a table of messages keyed by waypoint index. Its values 0 and 1 match the
/// spawnSet of the two barrel spawners, so the message table, WaypointZ and the barrel sets must
/// change together.
/// </summary>
public static class Highland
{
    /// <summary>
    /// The main camera, CameraHighland's positionOffset, the bow camera and both bow points are all
    /// placed from this one offset, so changing it moves all of them together.
    /// </summary>
    static readonly Vector3 CameraOffset = V(0, 2, 0);
    static readonly Vector3 BarrelSize = V(1, 1.2f, 1);
    /// <summary>
    /// The 180 about y turns forward from +z to -z and the 30 about x tips it; only the second
    /// normal barrel of each set uses it.
    /// </summary>
    static readonly Quaternion Tilted = Quaternion.Euler(30, 180, 0);
    /// <summary>
    /// BuildRider's messages refer to these by index: index 2 is z = 120, and index 5, where
    /// OnRunEnd is sent, is z = 300.
    /// </summary>
    static readonly float[] WaypointZ = { 0, 60, 120, 180, 240, 300 };
    /// <summary>
    /// BarrelY is half of BarrelSize's 1.2 height, so a barrel centred at 0.6 has its base on the
    /// ground's top at y = 0. MaxPower becomes the bow's maxPower.
    /// </summary>
    const float MaxPower = 40f, BarrelY = 0.6f;

    public static void Build()
    {
        var sound = Add<SoundRiding>("soundRiding");
        sound.sources = new[] { Audio("musicSource"), Audio("ambientSource", 0.2f), Audio("bowSource") };
        sound.clips = new[] { new AudioClip("BowAndArrow"), new AudioClip("Ambient"), new AudioClip("BowFire") };
        BuildUI();
        BuildRider();
        BuildCameras();
        BuildBow();
        BuildBarrels();
        BuildScenery();
        Host.WireByName();
    }

    static void BuildUI()
    {
        Panels("panelManager", "Menu", "Menu", "Countdown", "Overlay", "Complete", "Loading", "Pause");
        var controller = Add<GameController>("gameController");
        var gui = Add<GUIRiding>("guiRiding");
        Add<Countdown>("countdown");
        Add<OnlineRiding>("onlineRiding");
        foreach ((string name, string method) in new[] { ("normalButton", "OnStartRunNormal"),
                 ("difficultButton", "OnStartRunDifficult"), ("expertButton", "OnStartRunRobinHood") })
            Button(name, controller, method, "Countdown");
        foreach ((string name, string method, string panel) in new (string, string, string)[] {
                 ("pauseButton", "OnPauseClicked", "Pause"), ("resumeButton", "OnResumeClicked", "Overlay"),
                 ("restartButton", "OnRestartClicked", null), ("restartButtonPause", "OnRestartClicked", null),
                 ("pauseMainMenu", "OnMainMenuClicked", "Menu"), ("completeMainMenu", "OnMainMenuClicked", "Menu"),
                 ("replayButton", "OnRestartClicked", null), ("returnButton", "OnReturnClicked", null) })
            Button(name, gui, method, panel);
        Button("crosshair");
        Button("drawButton");
        foreach (string name in new[] { "countText", "overlayScore", "distanceText", "timeText", "scoreText", "highScoreText",
                                        "accuracyText", "bonusText", "gameCompleteText", "loadingText" })
            Text(name);
        // GameObject.Find needs bonusText to exist already, so the Text loop above must run before
        // this line.
        Add<HorseL>("horseL").accuracyBonusText = GameObject.Find("bonusText").GetComponent<SpriteText>();
    }

    static void BuildRider()
    {
        var rider = Add<RidingPlayer>("targetRider");
        rider.timeToMaxSpeed = 2f;
        // overlayScore is one of the texts BuildUI made, so BuildUI has to run before BuildRider.
        rider.scoreText = GameObject.Find("overlayScore").GetComponent<SpriteText>();
        rider.movement = rider.gameObject.AddComponent<hoMove>();
        ((GameController)Object.FindObjectOfType(typeof(GameController))).movement = rider.movement;
        rider.gameObject.AddComponent<WaypointMessages>();
        Obj("spawn");
        // Waypoints are added in WaypointZ order, so waypoints[i] stands at (0, 0, WaypointZ[i]).
        foreach (float z in WaypointZ) rider.movement.waypoints.Add(Obj("waypoint", V(0, 0, z)).transform);
        // Trace: at waypoint 1 (z = 60) set 1 is spawned while its barrels at z 110 to 160 are
        // still ahead. At waypoint 2 (z = 120) set 0, whose farthest barrel is at z = 70, is
        // despawned. Set 1 is despawned at waypoint 4 (z = 240), after its last barrel at z = 160.
        foreach ((int waypoint, string method, int? value) in new (int, string, int?)[] {
                 (0, "SpawnBarrels", 0), (1, "SpawnBarrels", 1), (2, "TriggerRollingBarrels", 2), (2, "DespawnBarrels", 0),
                 (3, "OnBeginLaunching", null), (4, "OnStopLaunching", null), (4, "DespawnBarrels", 1), (5, "OnRunEnd", null) })
            rider.movement.messages.Add(new hoMove.Message { waypoint = waypoint, method = method, value = value });
    }

    static void BuildCameras()
    {
        Add<CameraManager>("cameraManager");
        var main = Cam("mainCamera", CameraOffset, default, null, "MainCamera");
        main.gameObject.AddComponent<SmoothMouseLook>();
        main.gameObject.AddComponent<CameraHighland>().positionOffset = CameraOffset;
        // PointSpawn is 0.6 ahead of and 0.3 below the camera, and PointDraw is 0.2 ahead at the
        // same height; both are given the camera's transform.
        Obj("PointSpawn", CameraOffset + V(0, -0.3f, 0.6f), main.transform);
        Obj("PointDraw", CameraOffset + V(0, -0.3f, 0.2f), main.transform);
        Cam("bowCamera", CameraOffset, default, main.transform);
        // From behind and to the left of the start, the scene camera looks at z = 60, among the
        // first set's barrels at z 40 to 70.
        Cam("sceneCamera", V(-30, 20, -20)).transform.LookAt(V(0, 0, 60));
        Cam("uiCamera", V(0, 0, -100));
    }

    static void BuildBow()
    {
        var bow = Add<BowRiding>("bow");
        bow.maxPower = MaxPower;
        bow.gameObject.AddComponent<Animation>();
        Add<SkinnedMeshRenderer>("bowMesh");
        Add<InputManagerRiding>("inputManagerRiding");
        var arrow = Prefab("ridingArrow");
        arrow.AddComponent<ArrowRiding>();
        // A box 1 long along z and 0.04 thick, the same size as Village's arrow.
        Body(arrow, V(0.04f, 0.04f, 1f));
        Add<TrailRenderer>("trail", default, arrow.transform);
    }

    static void BuildBarrels()
    {
        Pool("Barrels");
        Transform normal = BarrelPrefab("normalBarrel", false), exploding = BarrelPrefab("explodingBarrel", true);
        var sets = new[]
        {
            (normal: new[] { (V(3, BarrelY, 40), Quaternion.identity), (V(5, BarrelY, 70), Tilted) }, exploding: V(-4, BarrelY, 55)),
            (normal: new[] { (V(3, BarrelY, 110), Quaternion.identity), (V(-4, BarrelY, 160), Tilted) }, exploding: V(4, BarrelY, 135)),
        };
        for (int set = 0; set < sets.Length; set++)
        {
            var spawner = Add<BarrelSpawner>("barrelSpawner");
            spawner.spawnSet = set;
            // Both spawners share the same two prefabs; only their spawn points differ.
            spawner.myBarrel = normal;
            spawner.myExplodingBarrel = exploding;
            spawner.barrels = new List<Transform>();
            foreach ((Vector3 at, Quaternion rotation) in sets[set].normal)
            {
                GameObject point = Obj("spawnPoint", at, spawner.transform);
                point.transform.rotation = rotation;
                spawner.barrels.Add(point.transform);
            }
            spawner.explodingBarrels = new List<Transform> { Obj("spawnPoint", sets[set].exploding, spawner.transform).transform };
        }
        // myWaypoint 2 is the waypoint (z = 120) that also sends TriggerRollingBarrels; the cart
        // stands at z = 150, among set 1's barrels at 110, 135 and 160.
        Add<BarrelCart>("barrelCart", V(-6, 0.5f, 150)).myWaypoint = 2;
        // At z = 225 the launcher lies between waypoint 3 (z = 180), which sends OnBeginLaunching,
        // and waypoint 4 (z = 240), which sends OnStopLaunching.
        Add<BarrelLauncher>("barrelLauncher", V(15, 1, 225)).launchDelay = 1.2f;
        // A box 1 high and centred at y = -0.5 has its top at 0. Being 500 long about z = 150, it
        // spans z -100 to 400, past the run's end at 300, and being 100 wide it spans x -50 to 50.
        Box(Obj("ground", V(0, -0.5f, 150)), V(100, 1, 500));
    }

    static Transform BarrelPrefab(string name, bool exploding)
    {
        GameObject barrel = Prefab(name);
        barrel.tag = "TargetRiding";
        barrel.AddComponent<Barrel>().exploding = exploding;
        var parts = barrel.AddComponent<BarrelParts>();
        parts.waitForDestroy = 2;
        parts.parts = new List<Transform>();
        // The two 0.4 cubes at x = ±0.25 span -0.45 to -0.05 and 0.05 to 0.45, inside the barrel's
        // width of 1.
        foreach (float x in new[] { -0.25f, 0.25f })
        {
            GameObject part = Obj("part", V(x, 0, 0), barrel.transform);
            Body(part, V(0.4f, 0.4f, 0.4f));
            parts.parts.Add(part.transform);
        }
        Body(barrel, BarrelSize);
        return barrel.transform;
    }

    static void BuildScenery()
    {
        var scenery = Add<SceneryManager>("sceneryManager");
        GameObject template = Prefab("sceneryPart");
        template.AddComponent<SceneryPart>();
        template.transform.rotation = Quaternion.Euler(0, 180, 0);
        scenery.sceneryPrefabs = new List<Transform> { template.transform };
        // The two starting parts are 500 apart, at z = -500 and z = 0, and are listed as active
        // from the start.
        foreach (float z in new[] { -500f, 0f })
        {
            var part = Add<SceneryPart>("sceneryPart", V(-256, -1, z));
            // Each placed part copies the template's 180° turn, so the template and the parts all
            // point the same way.
            part.transform.rotation = template.transform.rotation;
            scenery.activeSceneryParts.Add(part.transform);
        }
    }
}
