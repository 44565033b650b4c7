// The pieces the minigame prefab builders share: registration, the context with its states, the camera handler, the
// progression bar, the GPS arrow, the drop zone, the humans waiting for help, and the race's lanes, track, car and obstacle.
using System;
using UnityEngine;
using static Build;

static class MinigameBuild
{
    // Registers each key as a minigame prefab built by build(key).
    public static void Register(string[] keys, Func<string, GameObject> build)
    {
        foreach (string key in keys)
        {
            string name = key;
            Scenes.MinigameKeys.Add(name);
            Resources.RegisterPrefab(MissionBuild.MINIGAME_PATH + name, () => build(name));
        }
    }

    public static void Register(string key, Func<GameObject> build)
    {
        Scenes.MinigameKeys.Add(key);
        Resources.RegisterPrefab(MissionBuild.MINIGAME_PATH + key, build);
    }

    // The minigame's context on root with its intro, active and outro states.
    public static MinigameContext Shell<TIntro, TOutro>(GameObject root) where TIntro : Component where TOutro : Component
    {
        MinigameContext context = Add<MinigameContext>(root);
        Add<TIntro>(Go("Intro", root));
        Add<MinigameActiveState>(Go("Active", root));
        Add<TOutro>(Go("Outro", root));
        return context;
    }

    // The camera handler on cameraObject, limited to a level 1920 wide from y = -540 to y = top.
    public static MiniGameCameraHandler CameraHandler(GameObject cameraObject, GameObject root, float top = 540f)
    {
        return Add<MiniGameCameraHandler>(cameraObject, "m_Camera", Camera(cameraObject),
            "m_BottomLeftLimit", Go("BottomLeft", root, -960, -540).transform, "m_TopRightLimit", Go("TopRight", root, 960, top).transform);
    }

    public static GPSArrow Arrow(GameObject root, GameObject cameraObject)
    {
        return Add<GPSArrow>(Go("GPSArrow", root), "m_ArrowContainer", Go("Arrow", root), "m_GameCamera", cameraObject.GetComponent<Camera>());
    }

    // The lift's helicopter at (-400, 100): its hook and cord, the colliders that find what it lifts, and its intro, idle and
    // go-to states; the caller adds the lifting, dropping and outro states, then its context with HelicopterContext.
    public static GameObject Helicopter(GameObject root)
    {
        GameObject helicopter = Go("Helicopter", root, -400, 100);
        Go("Hook", helicopter, 0, -50);
        Add<LineRenderer>(helicopter).positionCount = 2;
        HookCollider(Go("Proximity", helicopter), 300, 500);
        HookCollider(Go("Precision", helicopter), 150, 400);
        Add<HelicopterIntroState>(Go("IntroState", helicopter), "m_HelicopterStateId", "INTRO_STATE",
            "m_InitAnchor", Go("IntroStart", root, -1100, 100).transform, "m_TargetAnchor", Go("IntroTarget", root, -400, 100).transform);
        Add<HelicopterIdleState>(Go("IdleState", helicopter), "m_HelicopterStateId", "IDLE_STATE");
        Add<HelicopterGoToState>(Go("GoToState", helicopter), "m_HelicopterStateId", "GOTO_STATE", "m_TargetObject", Go("Target", root),
            "m_Animation", Anim(helicopter, "FrontAnim", 0.5f, "Back Anim", 0.5f));
        return helicopter;
    }

    static void HookCollider(GameObject go, float width, float height)
    {
        BoxCollider2D box = Add<BoxCollider2D>(go);
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0, -250);
    }

    // The helicopter's context for lift; what it lifts hangs on the hook's child anchorName.
    public static HelicopterContext HelicopterContext(GameObject root, GameObject helicopter, LiftController lift, string anchorName)
    {
        Transform hook = helicopter.transform.Find("Hook");
        return Add<HelicopterContext>(helicopter, "m_LiftController", lift, "m_ProximityCollider", helicopter.transform.Find("Proximity").GetComponent<BoxCollider2D>(),
            "m_PrecisionCollider", helicopter.transform.Find("Precision").GetComponent<BoxCollider2D>(), "m_Hook", hook.gameObject,
            "m_HookIdleAnchor", Go("HookIdle", helicopter, 0, -50).transform, "m_HookLiftedAnchor", Go("HookLifted", helicopter, 0, -80).transform,
            "m_HookDroppedAnchor", Go("HookDropped", helicopter, 0, -250).transform, "m_HumanAnchor", Go(anchorName, hook.gameObject).transform,
            "m_HelpingTarget", Go("HelpingTarget", root), "m_LineRenderer", helicopter.GetComponent<LineRenderer>(),
            "m_HookCordAnchor", hook, "m_HelicopterCordAnchor", helicopter.transform);
    }

    // The progression bar at the top right. With lit, a success lights the icon's "Lit" child, with a blank text so that
    // the console's screen ("show") lists each lit icon; with sprites, the bar's parts are sprites with a material.
    public static ProgressionBar Bar(GameObject root, bool lit, bool sprites)
    {
        GameObject bar = Go("ProgressionBar", root, 900, 480);
        GameObject objective = Go("Objective", bar);
        Add<MeshRenderer>(Go("Mesh", objective));
        ObjectiveIcon icon;
        if (lit)
        {
            GameObject litObject = Go("Lit", objective);
            Add<TextMesh>(litObject).text = "";
            litObject.SetActive(false);
            icon = Add<ObjectiveIcon>(objective, "m_SucceedObject", litObject);
        }
        else
        {
            icon = Add<ObjectiveIcon>(objective);
        }
        return Add<ProgressionBar>(bar, "m_ObjectiveIcon", icon, "m_BarRightEnd", BarPart(bar, "Right", sprites),
            "m_BarMiddle", BarPart(bar, "Middle", sprites), "m_BarLeftEnd", BarPart(bar, "Left", sprites));
    }

    static LandanoSprite BarPart(GameObject bar, string name, bool sprite)
    {
        if (sprite)
        {
            return Sprite(name, bar);
        }
        GameObject part = Go(name, bar);
        Add<MeshRenderer>(part);
        return Add<LandanoSprite>(part);
    }

    // The drop zone at the bottom left with its two spots.
    public static DropZone DropZone(GameObject root)
    {
        GameObject dropZone = Go("DropZone", root, -600, -300);
        Add<BoxCollider2D>(dropZone).size = new Vector2(300, 300);
        return Add<DropZone>(dropZone, "m_Collider", dropZone.GetComponent<BoxCollider2D>(),
            "m_DropZoneSpots", new[] { Add<DropZoneSpot>(Go("Spot1", dropZone, -60, -40)), Add<DropZoneSpot>(Go("Spot2", dropZone, 60, -40)) });
    }

    // A human: with picked, a collider and the targettable object; a blank text so that the console's screen ("show") lists
    // it where it is, the builder, a puppet facing east with the clips (name, length, ...), and its not-spawned state.
    public static GameObject Human(GameObject parent, bool picked, params object[] clips)
    {
        GameObject human = Go("Human", parent);
        if (picked)
        {
            Add<BoxCollider2D>(human).size = new Vector2(60, 100);
            Add<MinigameTargettableObject>(human);
        }
        Add<TextMesh>(human).text = "";
        Add<HumanBuilder>(Go("Builder", human));
        GameObject puppet = Go("Puppet", human);
        Anim(Go("Body", puppet), clips);
        var pair = new PuppetAnimation.DirectionAnimPair { Key = PuppetAnimation.eDirections.EAST };
        Set(pair, "m_Value", new PuppetAnimation.DirectionalAnimContainer { m_AnimationPuppetName = "Body" });
        var animations = new PuppetAnimation.DirectionalAnimDictionary();
        Set(animations, "m_KeyValuePairList", new[] { pair });
        animations.OnAfterDeserialize();
        Add<PuppetAnimation.AnimationController>(puppet, "m_DirectionalAnimations", animations);
        Add<NotSpawnedState>(Go("NotSpawned", human), "m_HumanStateId", "NOT_SPAWNED_STATE");
        return human;
    }

    // A human lifted to safety (lift, ladder): picked, with the "Help" and "Idle" clips, mounting, hooked and rescued.
    public static HumanContext LiftedHuman(GameObject parent)
    {
        GameObject human = Human(parent, true, "Help", 1f, "Idle", 1f);
        Add<NeedHelpState>(Go("NeedHelp", human), "m_HumanStateId", "NEED_HELP_STATE", "m_StartAnimationClipId", "Help", "m_LoopingAnimationClipId", "Idle");
        Add<MountingState>(Go("Mounting", human), "m_HumanStateId", "MOUNTING_STATE");
        Add<HookedState>(Go("Hooked", human), "m_HumanStateId", "HOOKED_STATE");
        Add<RescuedState>(Go("Rescued", human), "m_HumanStateId", "RESCUED_STATE");
        return Add<HumanContext>(human);
    }

    // Two humans calling for help, who wave once helped, on anchors at (x1, y) and (x2, y).
    public static HumansController WavingHumans<TNeedHelp>(GameObject root, bool picked, float x1, float x2, float y) where TNeedHelp : Component
    {
        GameObject humans = Go("Humans", root);
        GameObject human = Human(humans, picked, "Help", 1f, "Idle", 1f, "Wave", 0.5f);
        Add<TNeedHelp>(Go("NeedHelp", human), "m_HumanStateId", "NEED_HELP_STATE", "m_StartAnimationClipId", "Help",
            "m_LoopingAnimationClipId", "Idle", "m_EndAnimationClipId", "Wave");
        Add<RescuedState>(Go("Rescued", human), "m_HumanStateId", "RESCUED_STATE");
        return Add<HumansController>(humans, "m_BaseHumanContext", Add<HumanContext>(human),
            "m_SpawnAnchors", new[] { Go("Anchor1", humans, x1, y).transform, Go("Anchor2", humans, x2, y).transform });
    }

    // The race's lanes under root's "Lanes".
    public static Lane[] Lanes(GameObject root)
    {
        GameObject lanes = Go("Lanes", root);
        var laneList = new Lane[LANES_Y.Length];
        for (int i = 0; i < LANES_Y.Length; i++)
        {
            laneList[i] = RaceLane("Lane" + i, lanes, LANES_Y[i]);
        }
        return laneList;
    }

    // The race's three lanes across the screen (lane 0 lowest).
    public static readonly float[] LANES_Y = { -300f, -75f, 150f };

    public static Lane RaceLane(string name, GameObject parent, float y)
    {
        GameObject lane = Go(name, parent, 0, y);
        return Add<Lane>(lane, "m_StartAnchor", Go("Start", lane, -960, 0).transform, "m_EndAnchor", Go("End", lane, 960, 0).transform,
            "m_RaceObstacleFlashAnchor", Go("Flash", lane, 860, 0).transform, "m_HintAnchor", Go("Hint", lane, 700, 0).transform);
    }

    // The scrolling track: three slices that loop, then the end slice.
    public static TrackSliceController Track(GameObject root)
    {
        GameObject track = Go("Track", root);
        var slices = new TrackSlice[3];
        for (int i = 0; i < slices.Length; i++)
        {
            slices[i] = Slice("Slice" + i, track);
        }
        TrackSlice end = Slice("EndSlice", track);
        Set(end, "m_IsReusable", false);
        return Add<TrackSliceController>(track, "m_TrackSliceStartAnchor", Go("TrackStart", root).transform,
            "m_SliceGroups", new[] { New(typeof(TrackSliceController.SliceGroup), "m_GroupSlices", slices) },
            "m_EndSliceGroup", New(typeof(TrackSliceController.SliceGroup), "m_GroupSlices", new[] { end }, "m_IsLooping", false));
    }

    // A piece of track one screen wide, pivot at its middle.
    static TrackSlice Slice(string name, GameObject track)
    {
        GameObject slice = Go(name, track);
        return Add<TrackSlice>(slice, "m_StartAnchor", Go("Start", slice, -960, 0).transform, "m_EndAnchor", Go("End", slice, 960, 0).transform);
    }

    // Chase's car: the sprite, its handlers, a collider that meets the obstacles' triggers, the swipe hint and the states.
    public static CarContext Car(GameObject root, SpeedController speed)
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

    // A race obstacle: its trigger, the alert that flashes where it will come from, and ahead of it (to its left, the way it
    // moves) the bullet-time zone, far enough ahead that the car leaves the zone before it meets the obstacle.
    public static GameObject RaceObstacleTemplate(string name)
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

    // Heatwave on the right with his spray, idle until the intro ends (the Morbots lift and dig prefabs).
    public static HeatwaveSprayContext Heatwave(GameObject root)
    {
        GameObject heatwave = Go("Heatwave", root, 800, -350);
        Animation animation = Anim(Go("Body", heatwave), "Idle", 1f, "Spray", 1f, "Payoff", 1f);
        State<HeatwaveSprayIdleState>(heatwave, "m_HeatwaveSprayStateId", "IDLE_STATE", "m_Animation", "Idle");
        State<HeatwaveSpraySprayingState>(heatwave, "m_HeatwaveSprayStateId", "SPRAYING_STATE", "m_Animation", "Spray");
        State<HeatwaveSprayMorbotPayoffState>(heatwave, "m_HeatwaveSprayStateId", "PAYOFF_STATE", "m_Animation", "Payoff");
        return Add<HeatwaveSprayContext>(heatwave, "m_Target", Sprite("SprayTarget", heatwave), "m_Animation", animation,
            "m_SprayParticles", new[] { Particles("Spray", heatwave) });
    }

    // Chase at the bottom with his searchlight, as the Search prefab holds him, to patrol (the Morbots lift and dig
    // prefabs); with outro, also his outro state (the dig's).
    public static ChaseSearchContext Chase(GameObject root, bool outro = false)
    {
        GameObject chase = Go("Chase", root, -200, -420);
        Animation body = Anim(Go("Body", chase), "idle", 1f);
        Go("Ch_Body_01_child", body.gameObject, 0, 60);
        Go("Ch_BodyLights_01_child", body.gameObject, 0, 80);
        Animation arm = Anim(Go("Arm", chase), "ArmLift", 1f, "Sweep", 1f);
        Go("Null_Right_LowArm_child", arm.gameObject, 40, 0);
        GameObject projectionCamera = Go("ProjectionCamera", root, -200, -100);
        Camera projection = Add<Camera>(projectionCamera);
        projection.orthographic = true;
        CircleCollider2D lightCollider = Add<CircleCollider2D>(projectionCamera);
        SearchLight searchLight = Add<SearchLight>(Go("SearchLight", chase), "m_StartAnchorPoint", Go("LightStart", chase).transform, "m_ProjectionCamera", projection,
            "m_LightMaskGameObject", Go("LightMask", projectionCamera), "m_LightCollider", lightCollider,
            "m_LensFlare", Add<LensFlare>(Go("LensFlare", root)), "m_LightCone", Go("LightCone", chase).transform);
        State<ChaseSearchIntroState>(chase, "m_ChaseSearchStateId", "INTRO_STATE");
        State<ChaseSearchIdleState>(chase, "m_ChaseSearchStateId", "IDLE_STATE");
        if (outro)
        {
            State<ChaseSearchOutroState>(chase, "m_ChaseSearchStateId", "OUTRO_STATE");
        }
        ChaseSearchContext chaseContext = Add<ChaseSearchContext>(chase, "m_UnderGroundProjection", Add<MeshRenderer>(Go("Projection", root, -200, -100)),
            "m_ProjectionCamera", projection, "m_ProjectionCameraCollider", lightCollider, "m_BodyAnimation", body, "m_ArmAnimation", arm,
            "m_SearchLight", searchLight, "m_PatrolAnchor", Go("PatrolAnchor", root).transform);
        Set(chaseContext, "m_ArmController", Add<SearchArmController>(arm.gameObject, "m_Animation", arm, "m_AnimationName", "Sweep", "m_ChaseSearchContext", chaseContext,
            "m_Position1OffSet", new Vector3(0, 20, 0), "m_Position2OffSet", new Vector3(10, 30, 0), "m_Position3OffSet", new Vector3(20, 20, 0)));
        return chaseContext;
    }

    // An iTween path through the given nodes.
    public static iTweenPath Path(GameObject go, params Vector3[] nodes)
    {
        iTweenPath path = Add<iTweenPath>(go);
        path.nodes.AddRange(nodes);
        return path;
    }
}
