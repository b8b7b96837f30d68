// Scene 0: the main menu and the Village game. The target's face is at z = 20, its centre 1.5 up;
// every spawn location looks along the path of a full draw to the centre (or, in the bonus round,
// to the apple on the character's head). The character and the apple stand at x = 3, off every
// line of the four rounds at the target.
using System.Collections.Generic;
using UnityEngine;
using static Kit;

/// <summary>
/// Builds the menu scene and the Village game from code. Build sets up the sounds, the menu and UI,
/// the wind, the cameras with the player, and then the game objects, and ends with Host.WireByName.
/// Later steps find by name or type objects that earlier steps made, so the order of the calls in
/// Build must hold. Each of three identical levels gets five rounds. Their spawn locations take a
/// rotation from Aim, given the target centre or, in round 4, the bonus round, the apple. BuildGame
/// then lays out the target, trigger, boundaries, bow, pools, arrow, apple and character around the
/// target.
/// </summary>
public static class Village
{
    /// <summary>
    /// The target box's front face lies on z = 20. This point is both the aim point of rounds 0 to
    /// 3 and the point the close-up and menu cameras look at.
    /// </summary>
    static readonly Vector3 TargetCenter = V(0, 1.5f, 20);
    /// <summary>
    /// The apple and the CharacterSpawn marker both stand on this point, the apple AppleHeight
    /// (1.9) above it.
    /// </summary>
    static readonly Vector3 CharacterSpawn = V(3, 0, 15);
    /// <summary>
    /// MaxPower goes both to Aim and to bow.maxPower, so the two stay equal. AppleHeight less the
    /// head's 1.6 gives the apple's offset of 0.3.
    /// </summary>
    const float AppleHeight = 1.9f, MaxPower = 40f;

    /// <summary>
    /// These are indexed by round. Round 0 is 20 short of the face, and rounds 1 and 2 stand to the
    /// sides at x = 3 and x = -3, 22 and 25 back. Round 3 is 30 back, and round 4, the bonus round,
    /// is 13 short at z = 7.
    /// </summary>
    static readonly Vector3[] Spawns = { V(0, 1.5f, 0), V(3, 1.5f, -2), V(-3, 1.5f, -5), V(0, 1.5f, -10), V(0, 1.5f, 7) };
    /// <summary>
    /// These are also indexed by round: the -8 and 8 go with the side spawns at x = 3 and x = -3,
    /// and the other rounds keep 0.
    /// </summary>
    static readonly float[] TargetRotations = { 0, -8, 8, 0, 0 };

    public static void Build()
    {
        // Sounds first: GameManager's Start uses SoundPlayer's static state.
        var soundPlayer = Add<SoundPlayer>("soundPlayer");
        soundPlayer.gameObject.AddComponent<AudioSource>();
        Audio("player2");
        var windAudio = Audio("windAudio");
        var characterAudio = Audio("CharacterAudioSource");
        soundPlayer.windAudio2 = windAudio;
        soundPlayer.characterAudio2 = characterAudio;
        string[] clips = { "Theme", "Release", "Draw", "Strike", "Score" };
        // Index 0, Theme, gets a fixed volume of 0.3 and source2 false. The other four clips vary
        // their volume between 0.8 and 1 and have source2 set. Pitch stays 1 for all five.
        for (int i = 0; i < clips.Length; i++)
            soundPlayer.sounds.Add(new SoundPlayer.Sound
            {
                clip = new AudioClip(clips[i]),
                volumeRange = i == 0 ? new Vector2(0.3f, 0.3f) : new Vector2(0.8f, 1f),
                pitchRange = new Vector2(1, 1),
                source2 = i != 0
            });

        BuildMenu();
        // Before the Player: the wind takes the level's strength before the first round's wind is drawn.
        var wind = Add<WindManager>("windManager");
        BuildCameras();
        BuildGame();
        Host.WireByName();
    }

    /// <summary>The panel each change-panel button brings in, for the buttons whose handlers bring in none.</summary>
    static readonly Dictionary<string, string> ChangesTo = new Dictionary<string, string>
    {
        ["startButton"] = "GameType", ["villageButton"] = "Difficulty", ["gameTypeBack"] = "MainMenu",
        ["difficultyBack"] = "GameType", ["backButtonCastle"] = "GameType", ["backButtonHorse"] = "GameType",
        ["normalButton"] = "GameUI", ["difficultButton"] = "GameUI", ["expertButton"] = "GameUI",
        ["replayButton"] = "GameUI", ["completeMainMenu"] = "MainMenu",
    };

    static void BuildMenu()
    {
        Panels("panelManager", "MainMenu", "MainMenu", "Pause", "GameUI", "GameComplete", "Loading", "CastleHorseLanding",
               "GameType", "Difficulty");
        var gameManager = Add<GameManager>("gameManager");
        Add<L>("L");
        Add<InApp>("inApp");
        Add<InAppMessages>("inAppMessages");
        Add<OnlineManager>("onlineManager");
        Add<GameStart>("gameStart");
        Obj("scoreLocation", V(0, 40, 0));
        Obj("pauseLocation", V(0, -40, 0));

        var wired = new Dictionary<string, string>
        {
            ["normalButton"] = "VillageArcherClicked", ["difficultButton"] = "VillageAssassinClicked",
            ["expertButton"] = "VillageExtraHardClicked", ["pauseButton"] = "PauseClicked",
            ["resumeButton"] = "PauseResumeClicked", ["pauseMainMenu"] = "PauseMainMenuClicked",
            ["replayButton"] = "ReplayClicked", ["completeMainMenu"] = "MainMenuClicked", ["okButton"] = "OkClicked",
            ["horseButton"] = "HighlandRunClicked", ["castleButton"] = "CastleClicked",
            ["upgradeButtonCastle"] = "CastleUpgradeClicked", ["restorePurchasesButtonCastle"] = "CastleRestorePurchasesClicked",
            ["upgradeButtonHorse"] = "HorseUpgradeClicked", ["restorePurchasesButtonHorse"] = "HorseRestorePurchasesClicked",
            ["moreButton"] = "MoreFromMeClicked", ["facebookButton"] = "FBClicked", ["twitterButton"] = "TwitterClicked",
            ["upgradeButton"] = "UpgradeClicked", ["scoresButton"] = "OpenFeintClicked",
        };
        // Every button here calls its handler on GameManager. Only the names listed in ChangesTo
        // also get a panel: normalButton brings in GameUI, while pauseButton gets null.
        foreach (var pair in wired) Button(pair.Key, gameManager, pair.Value, ChangesTo.GetValueOrDefault(pair.Key));
        // The two sound toggles share one handler.
        Button<UIStateToggleBtn>("soundButton", gameManager, "SoundClicked");
        Button<UIStateToggleBtn>("soundButtonPause", gameManager, "SoundClicked");
        // These buttons get no target and an empty method. Those listed in ChangesTo still bring
        // in a panel (startButton gives GameType); the rest, such as crosshair and star, get null.
        foreach (string name in new[] { "startButton", "villageButton", "gameTypeBack", "backButtonCastle", "backButtonHorse",
                                        "difficultyBack", "crosshair", "drawButton", "windArrow", "star", "star2" })
            Button(name, null, "", ChangesTo.GetValueOrDefault(name));
        foreach (string name in new[] { "castleTitle", "castleSS1Text", "castleHorseSS1Text", "removeAdsText", "castlePlusText",
                                        "horseText1", "modeText", "horseText2", "ultimateArcherText", "horsePlusText",
                                        "loadingText", "roundText", "windText", "scoreMissText", "highScoreText",
                                        "finalScoreText", "overlayScore", "howToPlayText" })
            Text(name);
    }

    static void BuildCameras()
    {
        Cam("uiCamera", V(0, 0, -100));
        var changer = Add<CameraChanger>("cameraChanger");
        changer.followVectorOffset = V(0, 0.3f, -1.5f);

        // The player starts at round 0's spawn, and the first-person camera is placed at that same
        // point under it, so the camera adds no offset of its own.
        var player = Add<Player>("player", Spawns[0]);
        var firstPerson = Cam("firstPersonCamera", Spawns[0], default, player.transform, "MainCamera");
        // ArrowSpawn sits 0.6 and ArrowDrawPoint 0.2 ahead of the camera, at its eye height of
        // 1.5.
        Obj("ArrowSpawn", V(0, 1.5f, 0.6f), firstPerson.transform);
        Obj("ArrowDrawPoint", V(0, 1.5f, 0.2f), firstPerson.transform);
        changer.sml = firstPerson.gameObject.AddComponent<SmoothMouseLook>();

        // The close-up camera at (2, 2, 17) looks at the target centre, 3 away in z.
        // closeUpLocation copies its position and rotation and is the changer's only location.
        var closeUp = Cam("closeUpCamera", V(2, 2, 17));
        closeUp.transform.LookAt(TargetCenter);
        var location = Obj("closeUpLocation", closeUp.transform.position);
        location.transform.rotation = closeUp.transform.rotation;
        changer.cameraLocations = new List<GameObject> { location };

        var scene = Cam("sceneCamera", V(-20, 10, -20));
        var sceneCamera = scene.gameObject.AddComponent<SceneCamera>();
        sceneCamera.speed = 1f;
        sceneCamera.distanceToChangeToNewCamera = 2f;
        sceneCamera.mainCamera = firstPerson;
        // With the scene camera starting at (-20, 10, -20), the three waypoints complete the four
        // corners of a loop round the target at x = ±20, z -20 to 30, each turned to face the
        // centre.
        foreach (Vector3 p in new[] { V(20, 10, -20), V(20, 12, 30), V(-20, 10, 30) })
        {
            GameObject waypoint = Obj("menuWaypoint", p);
            waypoint.transform.LookAt(TargetCenter);
            sceneCamera.waypoints.Add(waypoint.transform);
        }
        // The order fixes the indices: 0 first-person, 1 dynamic, 2 close-up, 3 scene.
        // TargetTrigger's cameraIndex of 2 therefore points at the close-up camera.
        changer.allCameras = new List<Camera> { firstPerson, Cam("dynamicCamera", V(0, 2, -2)), closeUp, scene };
    }

    static void BuildGame()
    {
        // The Player is found rather than passed in; it is made in BuildCameras, which must run
        // first.
        var player = Object.FindObjectOfType(typeof(Player)) as Player;
        player.numberOfLevels = 3;
        // numberOfLevels and the array's length are both 3 and must change together.
        player.levels = new Player.Level[3];
        for (int level = 0; level < 3; level++)
        {
            player.levels[level] = new Player.Level();
            for (int round = 0; round < 5; round++)
            {
                // Round 4 aims at the apple, (3, 0, 15) + (0, 1.9, 0) = (3, 1.9, 15); every other
                // round aims at (0, 1.5, 20).
                Vector3 aimAt = round == 4 ? CharacterSpawn + V(0, AppleHeight, 0) : TargetCenter;
                // The names stay unique because round is a single digit: level 1, round 2 gives
                // spawnLocation12.
                GameObject location = Obj("spawnLocation" + level + round, Spawns[round]);
                // The start point 0.2 ahead of the spawn matches ArrowDrawPoint's offset from the
                // camera.
                location.transform.rotation = Aim(Spawns[round] + V(0, 0, 0.2f), aimAt, MaxPower);
                player.levels[level].spawnLocations[round] = new Player.SpawnLocation
                {
                    location = location.transform, bowPower = 1f, targetRotation = TargetRotations[round]
                };
                player.levels[level].rounds[round] = new Player.Round { bonusRound = round == 4 };
            }
        }

        Obj("StarSpawn", V(0, 1.5f, 0.6f));
        var rig = Obj("targetRig", TargetCenter + V(0, 0, 0.1f));
        var target = Obj("target", TargetCenter + V(0, 0, 0.05f), rig.transform);
        // The box is 0.1 deep and centred at z = 20.05, so it spans z 20 to 20.1 with its face on
        // z = 20. Being 2.2 square, it covers x -1.1 to 1.1 and y 0.4 to 2.6.
        Box(target, V(2.2f, 2.2f, 0.1f));
        Obj("TargetCenter", TargetCenter, rig.transform, "TargetCenter");
        // The 4 by 4 trigger box at z = 18 lies 2 in front of the face.
        var trigger = Add<TargetTrigger>("targetTrigger", V(0, 1.5f, 18));
        trigger.cameraIndex = 2;
        Box(trigger.gameObject, V(4, 4, 0.2f), true);
        // Walls at x = ±25, at z = 40 and at z = -30, with a floor at y = -50, enclose every spawn
        // and the target; there is no box overhead.
        foreach ((Vector3 at, Vector3 size) in new[] { (V(-25, 0, 10), V(1, 200, 200)), (V(25, 0, 10), V(1, 200, 200)),
                 (V(0, 0, 40), V(200, 200, 1)), (V(0, 0, -30), V(200, 200, 1)), (V(0, -50, 10), V(200, 1, 200)) })
            Box(Add<Boundary>("boundary", at).gameObject, size, true);

        var bow = Add<Bow>("bow");
        bow.maxPower = MaxPower;
        // maxDrawTime of 3 goes with maxPower, the same 40 that Aim used.
        bow.maxDrawTime = 3f;
        var bowa = bow.gameObject.AddComponent<Bowa>();
        bowa.b = bow;
        bow.gameObject.AddComponent<Animation>();
        Add<SkinnedMeshRenderer>("bowMesh").enabled = false;
        Add<ArrowManager>("arrowManager");
        Pool("Arrow");
        Pool("Star");
        Pool("Character");

        var arrow = Prefab("arrow");
        arrow.layer = 8;
        arrow.AddComponent<Arrow>();
        Body(arrow, V(0.04f, 0.04f, 1f));
        // At z = 0.5 the arrowPoint sits at the front end of the arrow's 1-long collider.
        Obj("arrowPoint", V(0, 0, 0.5f), arrow.transform);

        var piece = Prefab("applePiece");
        piece.AddComponent<Rigidbody>();
        var apple = Add<Apple>("Apple", CharacterSpawn + V(0, AppleHeight, 0));
        // The character's head sits at 1.6, so this offset of 0.3 is the apple's height above the
        // head.
        apple.offset = V(0, AppleHeight - 1.6f, 0);
        apple.appleClip = new AudioClip("Apple");
        Body(apple.gameObject, V(0.15f, 0.15f, 0.15f)).isKinematic = true;
        Obj("CharacterSpawn", CharacterSpawn);

        var ragdoll = Prefab("ragdoll");
        Obj("head", V(0, 1.6f, 0), ragdoll.transform);
        var character = Prefab("arrowNPC");
        var npc = character.AddComponent<ArrowCharacter>();
        npc.vargamragdoll = ragdoll.transform;
        // The ragdoll and the character each get a head at 1.6. ArrowCharacter holds the ragdoll's
        // transform and the character's own head.
        npc.head = Obj("head", V(0, 1.6f, 0), character.transform).transform;
        npc.hit1 = new AudioClip("Hit1");
        npc.hit2 = new AudioClip("Hit2");
        character.AddComponent<Animation>();
        var body = Box(character, V(0.5f, 1.7f, 0.3f), true);
        // The 1.7-high box centred at 0.85 runs from the feet at y = 0 up to 1.7, just above the
        // head at 1.6.
        body.center = V(0, 0.85f, 0);

        Add<InputManager>("inputManager");
        // The WindManager is found like the Player; it was added in Build before BuildCameras ran.
        var wind = Object.FindObjectOfType(typeof(WindManager)) as WindManager;
        wind.absoluteMaximum = 10f;
        wind.maximumParticles = 50f;
        // There is one velocity per difficulty, 1, 2.5 and 4, all below the absoluteMaximum of 10.
        wind.difficulty1Velocity = 1f;
        wind.difficulty2Velocity = 2.5f;
        wind.difficulty3Velocity = 4f;
        Add<ParticleEmitter>("windParticles");
        wind.trees = new List<Tree>();
        for (int i = 0; i < 2; i++)
        {
            // i = 0 puts a tree at x = -10 and i = 1 at x = 10, both at z = 25, 5 behind the
            // target, with their leaves 4 up.
            var tree = Add<Tree>("tree", V(-10 + 20 * i, 0, 25));
            tree.leaves = Obj("leaves", V(-10 + 20 * i, 4, 25), tree.transform).transform;
            tree.maximumAngle = 0.2f;
            tree.minimumAngle = -0.2f;
            tree.speed = 0.5f;
            wind.trees.Add(tree);
        }
        // scoreMissText and finalScoreText come from BuildMenu's Text calls, and L from its Add,
        // so BuildMenu must run before BuildGame.
        Add<ScoreText>("scoreTextAnimator").scoreText = GameObject.Find("scoreMissText").GetComponent<SpriteText>();
        Add<RoundText>("roundTextAnimator");
        ((L)Object.FindObjectOfType(typeof(L))).scoreText = GameObject.Find("finalScoreText").GetComponent<SpriteText>();
    }
}
