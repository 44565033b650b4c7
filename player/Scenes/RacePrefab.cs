// The Race minigame prefabs "<DISASTER>_RACE": three lanes across the screen (lane 0 lowest), Chase's car with its five
// states, the scrolling track, the obstacle spawner and its obstacle prefab, the progression bar and the minigame's
// camera (a 1920x1080 level seen whole, one world unit a pixel).
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using static Build;

public static partial class Scenes
{
    static partial void RegisterRacePrefabs()
    {
        RacePrefab.Register();
    }
}

static class RacePrefab
{
    // The disasters where a free player's missions ask the race (Chase's vehicle form); the Morbots boss's race is in
    // MorbotsRacePrefab. The avalanche starts only in the passenger pick-up intro, which needs humans: this one drives in.
    static readonly string[] Keys = { "VOLCANO_RACE", "WILDFIRE_RACE", "EARTHQUAKE_RACE", "AVALANCHE_RACE" };
    const string OBSTACLE = "Roadblock";
    static readonly float[] LANES_Y = { -300f, -75f, 150f };

    public static void Register()
    {
        foreach (string key in Keys)
        {
            string name = key;
            Scenes.MinigameKeys.Add(name);
            Resources.RegisterPrefab(MissionBuild.MINIGAME_PATH + name, () => Build(name));
        }
        Resources.RegisterPrefab("Prefabs/ChaseRaceMiniGame/" + OBSTACLE, Obstacle);
    }

    static GameObject Build(string name)
    {
        bool avalanche = name == "AVALANCHE_RACE";
        GameObject root = Go(name);
        MinigameContext context = Add<MinigameContext>(root);
        RaceIntro intro = avalanche ? Add<AvalancheRaceIntro>(Go("Intro", root)) : Add<RaceIntro>(Go("Intro", root));
        Add<MinigameActiveState>(Go("Active", root));
        RaceOutro outro = avalanche ? Add<AvalancheRaceOutro>(Go("Outro", root)) : Add<RaceOutro>(Go("Outro", root));
        Set(intro, "m_RaceIntroType", RaceIntro.eRaceIntroType.MOVE_IN_SCREEN);
        Set(outro, "m_RaceOutroType", RaceOutro.eRaceOutroType.OUT_OF_SCREEN);
        if (avalanche)
        {
            GameObject snow = Go("Avalanche", root, -1300, 0);
            Avalanche slide = Add<Avalanche>(snow, "m_StartAnchor", Go("AvalancheStart", root, -1300, 0).transform, "m_EndAnchor", Go("AvalancheEnd", root, -800, 0).transform);
            Set(intro, "m_Avalanche", slide);
            Set(outro, "m_Avalanche", slide);
        }

        GameObject cameraObject = Go("Camera", root);
        Add<MiniGameCameraHandler>(cameraObject, "m_Camera", Camera(cameraObject),
            "m_BottomLeftLimit", Go("BottomLeft", root, -960, -540).transform, "m_TopRightLimit", Go("TopRight", root, 960, 540).transform);
        MotionBlur blur = Add<MotionBlur>(cameraObject);
        SpeedController speed = Add<SpeedController>(Go("Speed", root));

        GameObject lanes = Go("Lanes", root);
        var laneList = new Lane[LANES_Y.Length];
        for (int i = 0; i < LANES_Y.Length; i++)
        {
            GameObject lane = Go("Lane" + i, lanes, 0, LANES_Y[i]);
            laneList[i] = Add<Lane>(lane, "m_StartAnchor", Go("Start", lane, -960, 0).transform, "m_EndAnchor", Go("End", lane, 960, 0).transform,
                "m_RaceObstacleFlashAnchor", Go("Flash", lane, 860, 0).transform, "m_HintAnchor", Go("Hint", lane, 700, 0).transform);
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
        RaceObstacleSpawner spawner = Add<RaceObstacleSpawner>(Go("Spawner", root), "m_Car", car, "m_PrefabsName", new[] { OBSTACLE });

        GameObject bar = Go("ProgressionBar", root, 900, 480);
        GameObject objective = Go("Objective", bar);
        Add<MeshRenderer>(Go("Mesh", objective));
        // What a success lights, with a blank text so that the console's screen ("show") lists each lit icon.
        GameObject lit = Go("Lit", objective);
        Add<TextMesh>(lit).text = "";
        lit.SetActive(false);
        Add<ProgressionBar>(bar, "m_ObjectiveIcon", Add<ObjectiveIcon>(objective, "m_SucceedObject", lit), "m_BarRightEnd", Sprite("Right", bar),
            "m_BarMiddle", Sprite("Middle", bar), "m_BarLeftEnd", Sprite("Left", bar));

        RaceController race = Add<RaceController>(Go("Controller", root), "m_MinigameContext", context, "m_ProgressBar", bar.GetComponent<ProgressionBar>(),
            "m_SpeedController", speed, "m_SliceController", sliceController, "m_Lanes", laneList, "m_RaceObstacleSpawner", spawner,
            "m_CarContext", car, "m_MotionBlur", blur);
        Set(context, "m_MinigameController", race);
        return root;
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

    // An obstacle: its trigger, the alert that flashes where it will come from, and ahead of it (to its left, the way it
    // moves) the bullet-time zone, far enough ahead that the car leaves the zone before it meets the obstacle.
    static GameObject Obstacle()
    {
        GameObject obstacle = Go(OBSTACLE);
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
