// The Morbots lift prefab "MORBOTS_LIFT": the helicopter with its magnet hook and the morbot states of lifting, dropping
// and leaving, two hurt morbots on the ground, the hole they are dropped in, Heatwave who sprays them, Chase who patrols
// with his searchlight once the first is lifted, the progression bar, the GPS arrow and the minigame's camera (a
// 1920x1080 level seen whole, one world unit a pixel).
using UnityEngine;
using static Build;
using static MinigameBuild;

public static partial class Scenes
{
    static partial void RegisterMorbotsLiftPrefab()
    {
        MinigameBuild.Register(MorbotsLiftPrefab.KEY, MorbotsLiftPrefab.Build);
    }
}

static class MorbotsLiftPrefab
{
    public const string KEY = "MORBOTS_LIFT";

    public static GameObject Build()
    {
        GameObject root = Go(KEY);
        MinigameContext context = Shell<LiftIntroState, LiftOutroState>(root);

        GameObject cameraObject = Go("Camera", root);
        MiniGameCameraHandler cameraHandler = CameraHandler(cameraObject, root);

        GameObject helicopter = Helicopter(root);
        Add<HelicopterLiftingMorbotState>(Go("LiftingState", helicopter), "m_HelicopterStateId", "LIFTING_STATE");
        Add<HelicopterDroppingMorbotState>(Go("DroppingState", helicopter), "m_HelicopterStateId", "DROPPING_STATE");
        Add<HelicopterOutroMorbotState>(Go("OutroState", helicopter), "m_HelicopterStateId", "OUTRO_STATE", "m_TargetAnchor", Go("OutroTarget", root, 0, 100).transform,
            "m_Boulder", Go("Boulder", root), "m_Path", Path(Go("BoulderPath", root), new Vector3(-1100, 300, 0), new Vector3(1100, -300, 0)));

        GameObject morbots = Go("Morbots", root);
        MorbotsLiftContext[] hurt = { Morbot(morbots, 0, -300), Morbot(morbots, 400, -300) };

        DropZone dropZone = DropZone(root);

        ProgressionBar bar = Bar(root, false, false);
        GPSArrow arrow = Arrow(root, cameraObject);

        MorbotsLiftController lift = Add<MorbotsLiftController>(Go("Controller", root), "m_MinigameContext", context, "m_ProgressionBar", bar,
            "m_DropZone", dropZone, "m_MiniGameCameraHandler", cameraHandler, "m_GPSArrow", arrow, "m_Morbots", hurt,
            "m_Heatwave", Heatwave(root), "m_Chase", Chase(root), "m_ChasePatrolPath", Path(Go("PatrolPath", root), new Vector3(-300, -200, 0), new Vector3(300, -200, 0)));
        Set(lift, "m_HelicopterContext", HelicopterContext(root, helicopter, lift, "MorbotAnchor"));
        Set(context, "m_MinigameController", lift);
        return root;
    }

    // A hurt morbot: its states by id, a collider, and a blank text so that the console's screen ("show") lists it where it is.
    static MorbotsLiftContext Morbot(GameObject parent, float x, float y)
    {
        GameObject morbot = Go("Morbot", Go("Anchor" + (parent.transform.childCount + 1), parent, x, y));
        Box(morbot, 80, 80, 0);
        Add<TextMesh>(morbot).text = "";
        foreach (string id in new[] { "HURT_STATE", "NEARPULL_STATE", "PULL_STATE", "HOOKED_STATE", "DROPPED_STATE" })
        {
            Add<MorbotState>(Go(id, morbot), "m_MorbotStateId", id);
        }
        return Add<MorbotsLiftContext>(morbot);
    }

    // Heatwave on the right with his spray, idle until the intro ends.
    static HeatwaveSprayContext Heatwave(GameObject root)
    {
        GameObject heatwave = Go("Heatwave", root, 800, -350);
        Animation animation = Anim(Go("Body", heatwave), "Idle", 1f, "Spray", 1f, "Payoff", 1f);
        State<HeatwaveSprayIdleState>(heatwave, "m_HeatwaveSprayStateId", "IDLE_STATE", "m_Animation", "Idle");
        State<HeatwaveSpraySprayingState>(heatwave, "m_HeatwaveSprayStateId", "SPRAYING_STATE", "m_Animation", "Spray");
        State<HeatwaveSprayMorbotPayoffState>(heatwave, "m_HeatwaveSprayStateId", "PAYOFF_STATE", "m_Animation", "Payoff");
        return Add<HeatwaveSprayContext>(heatwave, "m_Target", Sprite("SprayTarget", heatwave), "m_Animation", animation,
            "m_SprayParticles", new[] { Particles("Spray", heatwave) });
    }

    // Chase at the bottom with his searchlight, as the Search prefab holds him, here only to patrol.
    static ChaseSearchContext Chase(GameObject root)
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
        ChaseSearchContext chaseContext = Add<ChaseSearchContext>(chase, "m_UnderGroundProjection", Add<MeshRenderer>(Go("Projection", root, -200, -100)),
            "m_ProjectionCamera", projection, "m_ProjectionCameraCollider", lightCollider, "m_BodyAnimation", body, "m_ArmAnimation", arm,
            "m_SearchLight", searchLight, "m_PatrolAnchor", Go("PatrolAnchor", root).transform);
        Set(chaseContext, "m_ArmController", Add<SearchArmController>(arm.gameObject, "m_Animation", arm, "m_AnimationName", "Sweep", "m_ChaseSearchContext", chaseContext,
            "m_Position1OffSet", new Vector3(0, 20, 0), "m_Position2OffSet", new Vector3(10, 30, 0), "m_Position3OffSet", new Vector3(20, 20, 0)));
        return chaseContext;
    }

    static BoxCollider2D Box(GameObject go, float width, float height, float offset = -250)
    {
        BoxCollider2D box = Add<BoxCollider2D>(go);
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0, offset);
        return box;
    }

    static iTweenPath Path(GameObject go, params Vector3[] nodes)
    {
        iTweenPath path = Add<iTweenPath>(go);
        path.nodes.AddRange(nodes);
        return path;
    }
}
