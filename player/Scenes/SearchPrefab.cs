// The Search minigame prefabs "<DISASTER>_SEARCH": Chase with his searchlight at the bottom, five hidden humans on their
// anchors, each on a path down to the rescue spot, the progression bar, the tap hint and the minigame's camera
// (a 1920x1080 level seen whole, one world unit a pixel).
using UnityEngine;
using static Build;
using static MinigameBuild;

public static partial class Scenes
{
    // The disasters where Chase's bot form can be asked (SEARCH is an exception of MORBOTS only).
    static readonly string[] SEARCH_KEYS = { "VOLCANO_SEARCH", "WILDFIRE_SEARCH", "EARTHQUAKE_SEARCH", "AVALANCHE_SEARCH" };

    /// <summary>
    /// Hands all four keys to MinigameBuild.Register with SearchPrefab.Build as the builder, which
    /// names its root after the string it receives.
    /// </summary>
    static partial void RegisterSearchPrefabs()
    {
        MinigameBuild.Register(SEARCH_KEYS, SearchPrefab.Build);
    }
}

static class SearchPrefab
{
    // The hiding places (world), and where their paths end: the rescue spot above Chase.
    static readonly Vector2[] HIDING = { new Vector2(-700, 200), new Vector2(-350, 300), new Vector2(0, 100), new Vector2(350, 300), new Vector2(700, 200) };
    /// <summary>
    /// Every path ends here, and each path's exit point sits 150 above it at y -50; from the first
    /// hiding place (-700, 200) a path goes down to (-700, -50), then across to (0, -200).
    /// </summary>
    static readonly Vector2 RESCUE = new Vector2(0, -200);

    public static GameObject Build(string name)
    {
        GameObject root = Go(name);
        // Shell returns the MinigameContext that receives the SearchController at the end, so the
        // context and the controller point at each other.
        MinigameContext context = Shell<SearchIntro, SearchOutro>(root);

        GameObject cameraObject = Go("Camera", root);
        CameraHandler(cameraObject, root);

        GameObject chase = Go("Chase", root, 0, -420);
        // The body's idle clip is the one the outro state names, and the arm's Sweep clip is the
        // one the arm controller is told to play; both are matched as plain strings.
        Animation body = Anim(Go("Body", chase), "idle", 1f);
        Go("Ch_Body_01_child", body.gameObject, 0, 60);
        Go("Ch_BodyLights_01_child", body.gameObject, 0, 80);
        Animation arm = Anim(Go("Arm", chase), "ArmLift", 1f, "Sweep", 1f);
        Go("Null_Right_LowArm_child", arm.gameObject, 40, 0);
        Transform lightStart = Go("LightStart", chase).transform;

        // The projection camera, the Projection renderer and the initial anchor all sit at (0,
        // -100); the Camera and CircleCollider2D made here go to both the SearchLight and the
        // ChaseSearchContext, so both work on the same objects.
        GameObject projectionCamera = Go("ProjectionCamera", root, 0, -100);
        Camera projection = Add<Camera>(projectionCamera);
        projection.orthographic = true;
        CircleCollider2D lightCollider = Add<CircleCollider2D>(projectionCamera);
        GameObject lensFlare = Go("LensFlare", root);
        SearchLight searchLight = Add<SearchLight>(Go("SearchLight", chase), "m_StartAnchorPoint", lightStart, "m_ProjectionCamera", projection,
            "m_LightMaskGameObject", Go("LightMask", projectionCamera), "m_LightCollider", lightCollider,
            "m_LensFlare", Add<LensFlare>(lensFlare), "m_LightCone", Go("LightCone", chase).transform);

        Transform rescue = Go("RescueAnchor", root, RESCUE.x, RESCUE.y).transform;
        // All five Chase states live on the Chase object itself and are told apart only by their
        // state ID strings.
        State<ChaseSearchIntroState>(chase, "m_ChaseSearchStateId", "INTRO_STATE");
        State<ChaseSearchIdleState>(chase, "m_ChaseSearchStateId", "IDLE_STATE");
        State<ChaseSearchMovingState>(chase, "m_ChaseSearchStateId", "MOVING_STATE");
        State<ChaseSearchRescuingState>(chase, "m_ChaseSearchStateId", "RESCUING_STATE", "m_HumanRescueAnchor", rescue,
            "m_InitialAnchor", Go("InitialAnchor", root, 0, -100).transform);
        State<ChaseSearchOutroState>(chase, "m_ChaseSearchStateId", "OUTRO_STATE", "m_Animation", "idle");
        ChaseSearchContext chaseContext = Add<ChaseSearchContext>(chase, "m_UnderGroundProjection", Add<MeshRenderer>(Go("Projection", root, 0, -100)),
            "m_ProjectionCamera", projection, "m_ProjectionCameraCollider", lightCollider, "m_BodyAnimation", body, "m_ArmAnimation", arm,
            "m_SearchLight", searchLight, "m_PatrolAnchor", Go("PatrolAnchor", root).transform, "m_RedLight", Go("RedLight", chase), "m_BlueLight", Go("BlueLight", chase));
        // The arm controller needs the finished ChaseSearchContext and the context needs the arm
        // controller, so the context is created first and its m_ArmController is filled
        // afterwards.
        Set(chaseContext, "m_ArmController", Add<SearchArmController>(arm.gameObject, "m_Animation", arm, "m_AnimationName", "Sweep", "m_ChaseSearchContext", chaseContext,
            "m_Position1OffSet", new Vector3(0, 20, 0), "m_Position2OffSet", new Vector3(10, 30, 0), "m_Position3OffSet", new Vector3(20, 20, 0)));

        GameObject humans = Go("Humans", root);
        var anchors = new Transform[HIDING.Length];
        // One path per hiding place, named Path1 to Path5; anchors[i] lines up with HIDING[i], and
        // each anchor is a child of its path.
        for (int i = 0; i < HIDING.Length; i++)
        {
            GameObject path = Go("Path" + (i + 1), humans);
            anchors[i] = Add<SearchSpawnAnchor>(Go("Anchor", path, HIDING[i].x, HIDING[i].y)).transform;
            // The exit keeps the hiding place's x, so the first leg of every path is vertical.
            Add<MovementPath>(path, "m_PointAnchors", new[] { Go("Exit", path, HIDING[i].x, RESCUE.y + 150).transform, Go("End", path, RESCUE.x, RESCUE.y).transform });
        }
        // The controller gets a single HumanContext built under Humans, plus the five anchors in
        // HIDING order.
        HumansController humansController = Add<HumansController>(humans, "m_BaseHumanContext", Human(humans), "m_SpawnAnchors", anchors);

        ProgressionBar bar = Bar(root, false, false);
        GameObject hintObject = Go("Hand", root);
        hintObject.SetActive(false);

        SearchController search = Add<SearchController>(Go("Controller", root), "m_MinigameContext", context, "m_VfxHandler", Add<SearchVFXHandler>(Go("VFX", root)),
            "m_ProgressionBar", bar, "m_SearchContext", chaseContext, "m_HumanController", humansController,
            "m_Hint", Add<TapHint>(Go("Hint", root), "m_HintObject", hintObject));
        Set(context, "m_MinigameController", search);
        return root;
    }

    // A hidden human: its states, a puppet with the reveal clips facing east, south-east and south-west, the builder, the
    // waist, and a blank text so that the console's screen ("show") lists it where it is.
    static HumanContext Human(GameObject parent)
    {
        GameObject human = Go("Human", parent);
        Add<TextMesh>(human).text = "";
        Add<HumanBuilder>(Go("Builder", human));
        GameObject puppet = Go("Puppet", human);
        // The puppet's clips live on its Body child, and every directional container below names
        // that same Body puppet.
        Anim(Go("Body", puppet), "RevealSide", 1f, "RevealUp", 1f, "HelpCycle", 1f);
        var animations = new PuppetAnimation.DirectionalAnimDictionary();
        // The pairs and directions arrays are walked by the same index up to the length of pairs,
        // so both must keep three entries.
        var pairs = new PuppetAnimation.DirectionAnimPair[3];
        PuppetAnimation.eDirections[] directions = { PuppetAnimation.eDirections.EAST, PuppetAnimation.eDirections.SOUTH_EAST, PuppetAnimation.eDirections.SOUTH_WEST };
        for (int i = 0; i < pairs.Length; i++)
        {
            pairs[i] = new PuppetAnimation.DirectionAnimPair { Key = directions[i] };
            Set(pairs[i], "m_Value", new PuppetAnimation.DirectionalAnimContainer { m_AnimationPuppetName = "Body" });
        }
        // Set writes only the serialized pair list; OnAfterDeserialize is the hook that runs after
        // Unity loads serialized data, so it is called by hand here, where nothing is loaded.
        Set(animations, "m_KeyValuePairList", pairs);
        animations.OnAfterDeserialize();
        Add<PuppetAnimation.AnimationController>(puppet, "m_DirectionalAnimations", animations, "m_CurrentAnglePreset", PuppetAnimation.AnimationController.eAnglePresets.FULL);
        Add<NotSpawnedState>(Go("NotSpawned", human), "m_HumanStateId", "NOT_SPAWNED_STATE");
        Add<HiddenState>(Go("Hidden", human), "m_HumanStateId", "HIDDEN_STATE");
        Add<IdleState>(Go("Idle", human), "m_HumanStateId", "IDLE_STATE");
        // States name their successors by ID string: a found target goes to MOVE_STATE, a hidden
        // one back to IDLE_STATE, and MOVE_STATE leads to RESCUED_STATE, so renaming an ID means
        // changing it everywhere it is named.
        Add<TargetedState>(Go("Targeted", human), "m_HumanStateId", "TARGET_STATE", "m_FoundNextState", "MOVE_STATE", "m_HiddenNextState", "IDLE_STATE");
        Add<MoveState>(Go("Move", human), "m_HumanStateId", "MOVE_STATE", "m_NextState", "RESCUED_STATE");
        Add<RescuedState>(Go("Rescued", human), "m_HumanStateId", "RESCUED_STATE", "m_HideOnStart", true);
        return Add<HumanContext>(human, "m_WaistAnchor", Go("Waist", human, 0, 50).transform);
    }
}
