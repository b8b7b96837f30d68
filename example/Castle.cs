// Scene 2: the Castle game. Nine targets stand in a row at z = 20, 2 m apart, behind a wall 1.2 high
// at z = 15. A target's zones sit 2.5 above its pivot: raised they clear the wall, lying (x = 270)
// they are at the pivot's height behind it. The first-person camera stands 3 up at the origin looking
// along z; a full draw's level shot drops about half a metre over the 20 m, onto a zone's centre.
// The scarecrow's parts stand where ScoreScarecrow leaves its arrows: torso 1.75 to 3.25 up, head 3.5,
// arms 3.15 at 0.65 to either side.
using UnityEngine;
using static Kit;

public static class Castle
{
    static readonly Vector3 CameraSpot = V(0, 3, 0);
    const float RowZ = 20f, ZoneHeight = 2.5f, MaxPower = 40f;

    public static void Build()
    {
        // Sounds first: their Start sets the statics the others play through.
        var soundPlayer = Add<CastleSoundPlayer>("castleSoundPlayer");
        Audio("oneshotReference").clip = new AudioClip("Theme");
        Audio("loopingReference");
        string[] clips = { "Theme", "TargetHit", "ScarecrowHit", "Release" };
        for (int i = 0; i < clips.Length; i++)
            soundPlayer.sounds.Add(new CastleSoundPlayer.Sound
            {
                clip = new AudioClip(clips[i]),
                volumeRange = i == 0 ? new Vector2(0.3f, 0.3f) : new Vector2(1, 1),
                pitchRange = new Vector2(1, 1),
                source2 = i != 0
            });

        BuildMenu();
        BuildCameras();
        BuildGame();
        Host.WireByName();
    }

    static void BuildMenu()
    {
        Panels("panelManager", "MainMenu", "MainMenu", "GameComplete", "GameUI", "Pause");
        Add<CastleGameManager>("castleGameManager");
        var gui = Add<GUICastle>("guiCastle");
        var castleL = Add<CastleL>("castleL");
        Add<OnlineCastle>("onlineCastle");

        // Buttons whose methods change the screen bring in its panel after them.
        foreach ((string name, string method, string panel) in new[] {
                     ("normalButton", "OnNormalClicked", "GameUI"), ("difficultButton", "OnDifficultClicked", "GameUI"),
                     ("expertButton", "OnRobinHoodClicked", "GameUI"), ("pauseButton", "OnPauseClicked", "Pause"),
                     ("resumeButton", "OnResumeClicked", "GameUI"), ("pauseMainMenu", "OnMainMenuClicked", "MainMenu"),
                     ("completeMainMenu", "OnMainMenuClicked", "MainMenu"), ("replayButton", "OnReplayClicked", "GameUI"),
                     ("returnButton", "OnReturnClicked", null) })
            Button(name, gui, method, panel);
        Button("drawButton");
        Button("crosshair");
        foreach (string name in new[] { "loadingText", "scoreText", "highScoreText", "accuracyText",
                                        "accuracyBonusText", "scarecrowBonusText", "gameCompleteText" })
            Text(name);
        // CastleL's time and end score labels are those TargetManager and CastleGameManager fill.
        castleL.timeText = Text("timeRemaining");
        castleL.scoreText = Text("gameEndScoreText");
    }

    static void BuildCameras()
    {
        var changer = Add<CastleCameraChanger>("castleCameraChanger");
        changer._uiCamera = Cam("uiCamera", V(0, 0, -100));
        var scene = Cam("sceneCamera", V(-15, 8, -10));
        scene.transform.LookAt(V(0, 1.5f, RowZ));
        changer._sceneCamera = scene;

        var firstPerson = Cam("firstPersonCamera", CameraSpot, default, null, "MainCamera");
        changer._fpsCamera = firstPerson;
        changer.sml = firstPerson.gameObject.AddComponent<CastleSmoothMouseLook>();
        Obj("PointSpawn", CameraSpot + V(0, -0.1f, 0.6f), firstPerson.transform);
        Obj("PointDraw", CameraSpot + V(0, -0.1f, 0.2f), firstPerson.transform);
        var bow = Add<BowCastle>("bow", CameraSpot + V(0, -0.1f, 0.5f), firstPerson.transform);
        bow.maxPower = MaxPower;
        bow.gameObject.AddComponent<Animation>();
        Add<SkinnedMeshRenderer>("bowMesh", bow.transform.position, bow.transform).enabled = false;

        var complete = Cam("completeCamera", V(4, 4, 12));
        changer._completeCamera = complete;
        Obj("gamePlayLocation", CameraSpot);
        Obj("gameCompleteLocation", complete.transform.position);
    }

    static void BuildGame()
    {
        var castle = Obj("castle");
        Box(Obj("ground", V(0, -0.5f, RowZ), castle.transform), V(200, 1, 200));
        Box(Obj("wall", V(0, 0.6f, 15), castle.transform), V(30, 1.2f, 0.5f));

        var manager = Add<TargetManager>("targetManager");
        manager.gameLength = 45f;
        for (int i = 0; i < 9; i++)
        {
            var target = Add<TargetCastle>("target", V(-8 + 2 * i, 0, RowZ));
            target.level = 1 + i % 3;
            target.inactiveTime = 1f;
            target.targetBig = Zone("TargetZoneBig", target, 1.5f);
            target.targetMedium = Zone("TargetZoneMedium", target, 1f);
            target.targetSmall = Zone("TargetZoneSmall", target, 0.6f);
            target.transform.rotation = Quaternion.Euler(270, 0, 0);
            manager.targets.Add(target);
        }

        var scarecrow = Add<TargetCastle>("scarecrow", V(0, 0, RowZ));
        scarecrow.resizes = false;
        scarecrow.resetTime = 5f;
        scarecrow.inactiveTime = 3f;
        scarecrow.gameObject.AddComponent<ScoreScarecrow>();
        foreach ((string part, Vector3 at, Vector3 size) in new[] {
                     ("ScarecrowHead", V(0, 3.5f, 0), V(0.35f, 0.35f, 0.3f)), ("ScarecrowTorso", V(0, 2.5f, 0), V(0.6f, 1.5f, 0.3f)),
                     ("ScarecrowLeftArm", V(-0.65f, 3.15f, 0), V(0.7f, 0.15f, 0.3f)), ("ScarecrowRightArm", V(0.65f, 3.15f, 0), V(0.7f, 0.15f, 0.3f)) })
            Box(Obj(part, scarecrow.transform.position + at, scarecrow.transform, part), size);
        scarecrow.transform.rotation = Quaternion.Euler(270, 0, 0);
        Prefab("inactiveArrow");
        GameObject.Find("completeCamera").AddComponent<CastleLookAt>().target = scarecrow.transform;

        Add<ParticleSystem>("targetParticles");
        Add<ParticleSystem>("scarecrowParticles");
        Add<ScoreManager>("scoreManager").baseTargetScore = 10;
        Add<InputManagerCastle>("inputManagerCastle");

        var arrow = Prefab("castleArrow");
        arrow.AddComponent<ArrowCastle>().arrow = Box(Obj("arrow", default, arrow.transform), V(0.04f, 0.04f, 1f)).transform;
        arrow.AddComponent<Rigidbody>();
        Add<TrailRenderer>("trail", default, arrow.transform);
    }

    static GameObject Zone(string name, TargetCastle target, float size)
    {
        GameObject zone = Obj(name, target.transform.position + V(0, ZoneHeight, 0), target.transform);
        Box(zone, V(size, size, 0.1f));
        return zone;
    }
}
