// The Lift minigame prefabs "<DISASTER>_LIFT": the helicopter with its hook, two humans on their anchors, the drop zone,
// the progression bar, the GPS arrow and the minigame's camera (a 1920x1080 level seen whole, one world unit a pixel).
using UnityEngine;
using static Build;

static class LiftPrefab
{
    // The disasters whose missions hold a lift: the lift by name, or Blades' vehicle form. The Morbots variant is in
    // MorbotsLiftPrefab.
    public static readonly string[] Keys = { "AVALANCHE_LIFT", "WILDFIRE_LIFT", "EARTHQUAKE_LIFT" };

    public static void Register()
    {
        foreach (string key in Keys)
        {
            string name = key;
            Scenes.MinigameKeys.Add(name);
            Resources.RegisterPrefab(MissionBuild.MINIGAME_PATH + name, () => Build(name));
        }
    }

    static GameObject Build(string name)
    {
        GameObject root = Go(name);
        MinigameContext context = Add<MinigameContext>(root);
        Add<LiftIntroState>(Go("Intro", root));
        Add<MinigameActiveState>(Go("Active", root));
        Add<LiftOutroState>(Go("Outro", root));

        GameObject cameraObject = Go("Camera", root);
        MiniGameCameraHandler cameraHandler = Add<MiniGameCameraHandler>(cameraObject, "m_Camera", Camera(cameraObject),
            "m_BottomLeftLimit", Go("BottomLeft", root, -960, -540).transform, "m_TopRightLimit", Go("TopRight", root, 960, 540).transform);

        GameObject helicopter = Go("Helicopter", root, -400, 100);
        Transform hook = Go("Hook", helicopter, 0, -50).transform;
        LineRenderer cord = Add<LineRenderer>(helicopter);
        cord.positionCount = 2;
        GameObject proximity = Go("Proximity", helicopter);
        Add<BoxCollider2D>(proximity).offset = new Vector2(0, -250);
        proximity.GetComponent<BoxCollider2D>().size = new Vector2(300, 500);
        GameObject precision = Go("Precision", helicopter);
        Add<BoxCollider2D>(precision).offset = new Vector2(0, -250);
        precision.GetComponent<BoxCollider2D>().size = new Vector2(150, 400);
        Transform outroTarget = Go("OutroTarget", root, 0, 100).transform;
        Add<HelicopterIntroState>(Go("IntroState", helicopter), "m_HelicopterStateId", "INTRO_STATE",
            "m_InitAnchor", Go("IntroStart", root, -1100, 100).transform, "m_TargetAnchor", Go("IntroTarget", root, -400, 100).transform);
        Add<HelicopterIdleState>(Go("IdleState", helicopter), "m_HelicopterStateId", "IDLE_STATE");
        Add<HelicopterGoToState>(Go("GoToState", helicopter), "m_HelicopterStateId", "GOTO_STATE", "m_TargetObject", Go("Target", root),
            "m_Animation", Anim(helicopter, "FrontAnim", 0.5f, "Back Anim", 0.5f));
        Add<HelicopterLiftingState>(Go("LiftingState", helicopter), "m_HelicopterStateId", "LIFTING_STATE");
        Add<HelicopterDroppingState>(Go("DroppingState", helicopter), "m_HelicopterStateId", "DROPPING_STATE");
        Add<HelicopterOutroState>(Go("OutroState", helicopter), "m_HelicopterStateId", "OUTRO_STATE", "m_TargetAnchor", outroTarget);

        GameObject humans = Go("Humans", root);
        HumansController humansController = name == "AVALANCHE_LIFT" ? Add<AvalancheLiftHumansController>(humans) : Add<HumansController>(humans);
        Set(humansController, "m_BaseHumanContext", Human(humans), "m_SpawnAnchors", new[] { Go("Anchor1", humans, 0, -300).transform, Go("Anchor2", humans, 400, -300).transform });

        GameObject dropZone = Go("DropZone", root, -600, -300);
        Add<BoxCollider2D>(dropZone).size = new Vector2(300, 300);
        Add<DropZone>(dropZone, "m_Collider", dropZone.GetComponent<BoxCollider2D>(),
            "m_DropZoneSpots", new[] { Add<DropZoneSpot>(Go("Spot1", dropZone, -60, -40)), Add<DropZoneSpot>(Go("Spot2", dropZone, 60, -40)) });

        GameObject bar = Go("ProgressionBar", root, 900, 480);
        GameObject objective = Go("Objective", bar);
        Add<MeshRenderer>(Go("Mesh", objective));
        Add<ProgressionBar>(bar, "m_ObjectiveIcon", Add<ObjectiveIcon>(objective), "m_BarRightEnd", BarPart(bar, "Right"),
            "m_BarMiddle", BarPart(bar, "Middle"), "m_BarLeftEnd", BarPart(bar, "Left"));
        GPSArrow arrow = Add<GPSArrow>(Go("GPSArrow", root), "m_ArrowContainer", Go("Arrow", root), "m_GameCamera", cameraObject.GetComponent<Camera>());

        GameObject controller = Go("Controller", root);
        LiftController lift = name == "AVALANCHE_LIFT" ? Add<AvalancheLiftController>(controller) : Add<LiftController>(controller);
        Set(lift, "m_MinigameContext", context, "m_HelicopterContext", null, "m_HumanController", humansController, "m_ProgressionBar", bar.GetComponent<ProgressionBar>(),
            "m_DropZone", dropZone.GetComponent<DropZone>(), "m_MiniGameCameraHandler", cameraHandler, "m_GPSArrow", arrow);
        HelicopterContext helicopterContext = Add<HelicopterContext>(helicopter, "m_LiftController", lift, "m_ProximityCollider", proximity.GetComponent<BoxCollider2D>(),
            "m_PrecisionCollider", precision.GetComponent<BoxCollider2D>(), "m_Hook", hook.gameObject, "m_HookIdleAnchor", Go("HookIdle", helicopter, 0, -50).transform,
            "m_HookLiftedAnchor", Go("HookLifted", helicopter, 0, -80).transform, "m_HookDroppedAnchor", Go("HookDropped", helicopter, 0, -250).transform,
            "m_HumanAnchor", Go("HumanAnchor", hook.gameObject).transform, "m_HelpingTarget", Go("HelpingTarget", root), "m_LineRenderer", cord,
            "m_HookCordAnchor", hook, "m_HelicopterCordAnchor", helicopter.transform);
        Set(lift, "m_HelicopterContext", helicopterContext);
        Set(context, "m_MinigameController", lift);
        return root;
    }

    // A human: its states, a puppet facing east with the "Help" and "Idle" clips, the builder, a collider, and a blank
    // text so that the console's screen ("show") lists it where it is.
    static HumanContext Human(GameObject parent)
    {
        GameObject human = Go("Human", parent);
        Add<BoxCollider2D>(human).size = new Vector2(60, 100);
        Add<MinigameTargettableObject>(human);
        Add<TextMesh>(human).text = "";
        Add<HumanBuilder>(Go("Builder", human));
        GameObject puppet = Go("Puppet", human);
        Anim(Go("Body", puppet), "Help", 1f, "Idle", 1f);
        var pair = new PuppetAnimation.DirectionAnimPair { Key = PuppetAnimation.eDirections.EAST };
        Set(pair, "m_Value", new PuppetAnimation.DirectionalAnimContainer { m_AnimationPuppetName = "Body" });
        var animations = new PuppetAnimation.DirectionalAnimDictionary();
        Set(animations, "m_KeyValuePairList", new[] { pair });
        animations.OnAfterDeserialize();
        Add<PuppetAnimation.AnimationController>(puppet, "m_DirectionalAnimations", animations);
        Add<NotSpawnedState>(Go("NotSpawned", human), "m_HumanStateId", "NOT_SPAWNED_STATE");
        Add<NeedHelpState>(Go("NeedHelp", human), "m_HumanStateId", "NEED_HELP_STATE", "m_StartAnimationClipId", "Help", "m_LoopingAnimationClipId", "Idle");
        Add<MountingState>(Go("Mounting", human), "m_HumanStateId", "MOUNTING_STATE");
        Add<HookedState>(Go("Hooked", human), "m_HumanStateId", "HOOKED_STATE");
        Add<RescuedState>(Go("Rescued", human), "m_HumanStateId", "RESCUED_STATE");
        return Add<HumanContext>(human);
    }

    static LandanoSprite BarPart(GameObject bar, string name)
    {
        GameObject part = Go(name, bar);
        Add<MeshRenderer>(part);
        return Add<LandanoSprite>(part);
    }
}
