// The Lift minigame prefabs "<DISASTER>_LIFT": the helicopter with its hook, two humans on their anchors, the drop zone,
// the progression bar, the GPS arrow and the minigame's camera (a 1920x1080 level seen whole, one world unit a pixel).
using UnityEngine;
using static Build;
using static MinigameBuild;

static class LiftPrefab
{
    // The disasters whose missions hold a lift: the lift by name, or Blades' vehicle form. The Morbots variant is in
    // MorbotsLiftPrefab.
    public static readonly string[] Keys = { "AVALANCHE_LIFT", "WILDFIRE_LIFT", "EARTHQUAKE_LIFT" };

    public static void Register()
    {
        MinigameBuild.Register(Keys, Build);
    }

    static GameObject Build(string name)
    {
        GameObject root = Go(name);
        MinigameContext context = Shell<LiftIntroState, LiftOutroState>(root);

        GameObject cameraObject = Go("Camera", root);
        MiniGameCameraHandler cameraHandler = CameraHandler(cameraObject, root);

        GameObject helicopter = Helicopter(root);
        Transform outroTarget = Go("OutroTarget", root, 0, 100).transform;
        Add<HelicopterLiftingState>(Go("LiftingState", helicopter), "m_HelicopterStateId", "LIFTING_STATE");
        Add<HelicopterDroppingState>(Go("DroppingState", helicopter), "m_HelicopterStateId", "DROPPING_STATE");
        Add<HelicopterOutroState>(Go("OutroState", helicopter), "m_HelicopterStateId", "OUTRO_STATE", "m_TargetAnchor", outroTarget);

        GameObject humans = Go("Humans", root);
        HumansController humansController = name == "AVALANCHE_LIFT" ? Add<AvalancheLiftHumansController>(humans) : Add<HumansController>(humans);
        Set(humansController, "m_BaseHumanContext", LiftedHuman(humans), "m_SpawnAnchors", new[] { Go("Anchor1", humans, 0, -300).transform, Go("Anchor2", humans, 400, -300).transform });

        DropZone dropZone = DropZone(root);
        ProgressionBar bar = Bar(root, false, false);
        GPSArrow arrow = Arrow(root, cameraObject);

        GameObject controller = Go("Controller", root);
        LiftController lift = name == "AVALANCHE_LIFT" ? Add<AvalancheLiftController>(controller) : Add<LiftController>(controller);
        Set(lift, "m_MinigameContext", context, "m_HelicopterContext", null, "m_HumanController", humansController, "m_ProgressionBar", bar,
            "m_DropZone", dropZone, "m_MiniGameCameraHandler", cameraHandler, "m_GPSArrow", arrow);
        Set(lift, "m_HelicopterContext", HelicopterContext(root, helicopter, lift, "HumanAnchor"));
        Set(context, "m_MinigameController", lift);
        return root;
    }
}
