// The Morbots boss race "MORBOTS_RACE": the race of RacePrefab (three lanes, Chase's car, the track, the progression bar,
// the camera) with no timed spawning: two morbots ride ahead on their own lanes, shoot lasers and mortars at the car's lane,
// and each landed shot leaves a plasma obstacle there (city set, then forest set after the third dodge).
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using static Build;

public static partial class Scenes
{
    static partial void RegisterMorbotsRacePrefab()
    {
        MorbotsRacePrefab.Register();
    }
}

static class MorbotsRacePrefab
{
    const string KEY = "MORBOTS_RACE";
    static readonly string[] OBSTACLES = { "PlasmaLampPost", "PlasmaTree", "PlasmaHole" };
    static readonly float[] LANES_Y = { -300f, -75f, 150f };
    static readonly float[] MORBOTS_Y = { 300f, 400f };

    public static void Register()
    {
        Scenes.MinigameKeys.Add(KEY);
        Resources.RegisterPrefab(MissionBuild.MINIGAME_PATH + KEY, Build);
        foreach (string obstacle in OBSTACLES)
        {
            string name = obstacle;
            Resources.RegisterPrefab("Prefabs/ChaseRaceMiniGame/" + name, () => Obstacle(name));
        }
    }

    static GameObject Build()
    {
        GameObject root = Go(KEY);
        MinigameContext context = Add<MinigameContext>(root);
        RaceMorbotsIntro intro = Add<RaceMorbotsIntro>(Go("Intro", root), "m_RaceIntroType", RaceIntro.eRaceIntroType.MOVE_IN_SCREEN);
        RaceMorbotsActive active = Add<RaceMorbotsActive>(Go("Active", root));
        RaceMorbotsOutro outro = Add<RaceMorbotsOutro>(Go("Outro", root), "m_RaceOutroType", RaceOutro.eRaceOutroType.OUT_OF_SCREEN);

        GameObject cameraObject = Go("Camera", root);
        Add<MiniGameCameraHandler>(cameraObject, "m_Camera", Camera(cameraObject),
            "m_BottomLeftLimit", Go("BottomLeft", root, -960, -540).transform, "m_TopRightLimit", Go("TopRight", root, 960, 540).transform);
        MotionBlur blur = Add<MotionBlur>(cameraObject);
        SpeedController speed = Add<SpeedController>(Go("Speed", root));

        GameObject lanes = Go("Lanes", root);
        var laneList = new Lane[LANES_Y.Length];
        for (int i = 0; i < LANES_Y.Length; i++)
        {
            laneList[i] = NewLane("Lane" + i, lanes, LANES_Y[i]);
        }

        GameObject track = Go("Track", root);
        var slices = new TrackSlice[3];
        for (int i = 0; i < slices.Length; i++)
        {
            slices[i] = Slice("Slice" + i, track);
        }
        TrackSlice end = Slice("EndSlice", track);
        Set(end, "m_IsReusable", false);
        TrackSliceController sliceController = Add<TrackSliceController>(track, "m_TrackSliceStartAnchor", Go("TrackStart", root).transform,
            "m_SliceGroups", new[] { New(typeof(TrackSliceController.SliceGroup), "m_GroupSlices", slices) },
            "m_EndSliceGroup", New(typeof(TrackSliceController.SliceGroup), "m_GroupSlices", new[] { end }, "m_IsLooping", false));

        CarContext car = Car(root, speed);
        RaceObstacleSpawner spawner = Add<RaceObstacleSpawner>(Go("Spawner", root), "m_Car", car, "m_PrefabsName", OBSTACLES, "m_DoManualSpawnCalls", true);

        GameObject morbotsObject = Go("Morbots", root);
        var morbots = new MorbotsRace[MORBOTS_Y.Length];
        for (int i = 0; i < morbots.Length; i++)
        {
            morbots[i] = Morbot("Morbot" + i, morbotsObject, NewLane("MorbotLane" + i, morbotsObject, MORBOTS_Y[i]), car, speed);
        }
        MorbotsController morbotsController = Add<MorbotsController>(morbotsObject, "m_Spawner", spawner, "m_Morbots", morbots);
        ProjectileTypeRaceEvent forest = Add<ProjectileTypeRaceEvent>(Go("ForestEvent", root), "m_MorbotController", morbotsController);
        Set(intro, "m_Controller", morbotsController, "m_Car", car);
        Set(active, "m_MorbotsController", morbotsController);
        Set(outro, "m_MorbotsController", morbotsController);

        GameObject bar = Go("ProgressionBar", root, 900, 480);
        GameObject objective = Go("Objective", bar);
        Add<MeshRenderer>(Go("Mesh", objective));
        // What a success lights, with a blank text so that the console's screen ("show") lists each lit icon.
        GameObject lit = Go("Lit", objective);
        Add<TextMesh>(lit).text = "";
        lit.SetActive(false);
        Add<ProgressionBar>(bar, "m_ObjectiveIcon", Add<ObjectiveIcon>(objective, "m_SucceedObject", lit), "m_BarRightEnd", Sprite("Right", bar),
            "m_BarMiddle", Sprite("Middle", bar), "m_BarLeftEnd", Sprite("Left", bar));

        MorbotsRaceController race = Add<MorbotsRaceController>(Go("Controller", root), "m_MinigameContext", context, "m_ProgressBar", bar.GetComponent<ProgressionBar>(),
            "m_SpeedController", speed, "m_SliceController", sliceController, "m_Lanes", laneList, "m_RaceObstacleSpawner", spawner,
            "m_CarContext", car, "m_MotionBlur", blur, "m_Sequences", new[] { New(typeof(RaceController.SliceSequence),
                "m_Type", RaceController.SliceSequence.eType.SCRIPTED_EVENT, "m_NumberOfObstacleToTrigger", 3, "m_Event", forest) });
        Set(context, "m_MinigameController", race);
        return root;
    }

    static Lane NewLane(string name, GameObject parent, float y)
    {
        GameObject lane = Go(name, parent, 0, y);
        return Add<Lane>(lane, "m_StartAnchor", Go("Start", lane, -960, 0).transform, "m_EndAnchor", Go("End", lane, 960, 0).transform,
            "m_RaceObstacleFlashAnchor", Go("Flash", lane, 860, 0).transform, "m_HintAnchor", Go("Hint", lane, 700, 0).transform);
    }

    // A morbot: its clips (the shot and the attack's end are events of "Shooting"), the root that recoils and the projectiles it
    // fires, two so that a second shot can fly while the first is in the air.
    static MorbotsRace Morbot(string name, GameObject parent, Lane lane, CarContext car, SpeedController speed)
    {
        GameObject morbot = Go(name, parent, 960, lane.transform.localPosition.y);
        Animation animation = Anim(morbot, "Charging", 0.5f, "Holding", 0.3f);
        var rolling = new AnimationClip { name = "RollingFast", length = 1f, legacy = true, wrapMode = WrapMode.Loop };
        var shooting = new AnimationClip { name = "Shooting", length = 0.5f, legacy = true };
        shooting.AddEvent(new AnimationEvent { functionName = "OnProjectileShot", time = 0.1f });
        shooting.AddEvent(new AnimationEvent { functionName = "OnAttackAnimEnded", time = 0.5f });
        animation.AddClip(rolling, rolling.name);
        animation.AddClip(shooting, shooting.name);
        GameObject shake = Go("Shake", morbot);
        Sprite("Sprite", shake);
        GameObject mortarRoot = Go("Mortars", morbot);
        for (int i = 0; i < 2; i++)
        {
            GameObject projectile = Go("Projectile" + i, mortarRoot);
            BezierPath path = Add<BezierPath>(Go("Path", mortarRoot), "m_Points", new[] { Vector3.zero, new Vector3(-150, 300, 0), Vector3.zero });
            Add<RaceBlastProjectile>(projectile, "m_LaserRenderer", Sprite("Laser", projectile).GetComponent<MeshRenderer>(),
                "m_MortarRenderer", Sprite("Mortar", projectile).GetComponent<MeshRenderer>(), "m_BlastHeat", Particles("BlastHeat", projectile), "m_Path", path);
        }
        return Add<MorbotsRace>(morbot, "m_Car", car, "m_SpeedController", speed, "m_Lane", lane, "m_MorbtosAnimations", animation,
            "m_MortarRoot", mortarRoot, "m_ShakeRoot", shake);
    }

    // Chase's car: the sprite, its handlers, a collider that meets the obstacles' triggers, the swipe hint and the states.
    static CarContext Car(GameObject root, SpeedController speed)
    {
        GameObject car = Go("Car", root, -1200, LANES_Y[0]);
        Add<BoxCollider>(car).size = new Vector3(100, 60, 10);
        var clip = new LandanoSpriteAnimationClip { ClipName = "Drive", Loop = true };
        clip.Frames.Add("Chase_Vehicle");
        var data = new LandanoSpriteAnimationData();
        data.AnimationClips.Add(clip);
        GameObject spriteObject = Go("Sprite", car);
        spriteObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
        LandanoAnimatedSprite sprite = Add<LandanoAnimatedSprite>(spriteObject, "m_AnimationData", data);
        GameObject hint = Go("SwipeHint", car);
        hint.SetActive(false);
        PathHint pathHint = Add<PathHint>(car, "m_HintObject", hint, "m_Animation", Anim(hint, "SwipeUp", 1f, "SwipeDown", 1f));
        Add<CarIntroState>(Go("IntroState", car), "m_CarStateId", "INTRO_STATE", "m_InitialPosition", Go("CarStart", root, -1200, LANES_Y[0]).transform);
        Add<CarNormalState>(Go("NormalState", car), "m_CarStateId", "NORMAL_STATE");
        Add<CarChangeLaneState>(Go("ChangeLaneState", car), "m_CarStateId", "CHANGE_LANE_STATE");
        Add<CarAccidentState>(Go("AccidentState", car), "m_CarStateId", "ACCIDENT_STATE", "m_ChaseCar", sprite, "m_HitAnimationCurve", AnimationCurve.Linear(0, 0, 1, 1));
        Add<CarOutroState>(Go("OutroState", car), "m_CarStateId", "OUTRO_STATE");
        return Add<CarContext>(car, "m_PathHint", pathHint, "m_SpeedController", speed, "m_VfxHandler", Add<CarVFXHandler>(car, "m_CarSprite", sprite),
            "m_SfxHandler", Add<CarSFXHandler>(car));
    }

    // A piece of track one screen wide, pivot at its middle.
    static TrackSlice Slice(string name, GameObject track)
    {
        GameObject slice = Go(name, track);
        return Add<TrackSlice>(slice, "m_StartAnchor", Go("Start", slice, -960, 0).transform, "m_EndAnchor", Go("End", slice, 960, 0).transform);
    }

    // A plasma obstacle: its trigger, the alert that flashes where it will come from, and ahead of it the bullet-time zone.
    static GameObject Obstacle(string name)
    {
        GameObject obstacle = Go(name);
        BoxCollider body = Add<BoxCollider>(obstacle);
        body.size = new Vector3(100, 100, 10);
        body.isTrigger = true;
        GameObject zone = Go("BulletTimeZone", obstacle, -450, 0);
        BoxCollider zoneCollider = Add<BoxCollider>(zone);
        zoneCollider.size = new Vector3(400, 100, 10);
        zoneCollider.isTrigger = true;
        Add<RaceObstacle>(obstacle, "m_AlertHint", Sprite("Alert", obstacle).GetComponent<MeshRenderer>(), "m_ObstacleSprites", new Renderer[] { Sprite("Sprite", obstacle).GetComponent<MeshRenderer>() },
            "m_MovingObject", Add<MovingObject>(obstacle), "m_BulletTimeZone", Add<BulletTimeZone>(zone, "m_Collider", zoneCollider));
        return obstacle;
    }
}
