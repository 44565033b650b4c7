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

    static BoxCollider2D Box(GameObject go, float width, float height, float offset = -250)
    {
        BoxCollider2D box = Add<BoxCollider2D>(go);
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0, offset);
        return box;
    }
}
