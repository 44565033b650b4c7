// The Ladder minigame prefabs "<DISASTER>_LADDER": Heatwave's truck backing in at the bottom left with its ladder (two
// divisions on a pivot), three humans at the windows of a building, the safe spot, the progression bar, the GPS arrow
// and the minigame's camera on a level twice as tall as the screen (the view starts on its bottom, world = screen - (960, 540)).
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void RegisterLadderPrefabs()
    {
        foreach (string key in LadderPrefab.Keys)
        {
            string name = key;
            MinigameKeys.Add(name);
            Resources.RegisterPrefab(MissionBuild.MINIGAME_PATH + name, () => LadderPrefab.Build(name));
        }
    }
}

static class LadderPrefab
{
    // The disasters where Heatwave's vehicle form has a minigame (GameEnums.GetHazardExceptions).
    public static readonly string[] Keys = { "VOLCANO_LADDER", "WILDFIRE_LADDER", "AVALANCHE_LADDER" };

    // The windows where the humans wait; the first to fill is the second.
    static readonly Vector2[] WINDOWS = { new Vector2(-100, 100), new Vector2(300, -100), new Vector2(600, 100) };

    public static GameObject Build(string name)
    {
        GameObject root = Go(name);
        LadderContext context = Add<LadderContext>(root);
        Add<LadderIntroState>(Go("Intro", root), "m_IntroTarget", Go("IntroTarget", root).transform);
        if (name == "AVALANCHE_LADDER")
        {
            Add<AvalancheLadderActiveState>(Go("Active", root));
        }
        else if (name == "WILDFIRE_LADDER")
        {
            Add<WildfireLadderActiveState>(Go("Active", root));
        }
        else
        {
            Add<LadderActiveState>(Go("Active", root));
        }
        Add<LadderOutroState>(Go("Outro", root));

        GameObject cameraObject = Go("Camera", root);
        Add<MiniGameCameraHandler>(cameraObject, "m_Camera", Camera(cameraObject),
            "m_BottomLeftLimit", Go("BottomLeft", root, -960, -540).transform, "m_TopRightLimit", Go("TopRight", root, 960, 1620).transform);

        GameObject truck = Go("Heatwave", root, -1400, -400);
        Animation truckAnimation = Anim(Go("Truck", truck), "RollingSlow", 1f, "RollingFast", 1f, "IdleAnimCycle", 1f);
        GameObject ladder = Go("Ladder", truck, 0, 0);
        LadderDivision bottom = Division(ladder, "Division1");
        LadderDivision top = Division(ladder, "Division2");
        State<HeatwaveLadderIntroState>(truck, "m_HeatwaveLadderStateId", "INTRO_STATE", "m_ShowPositonAnchor", Go("ShowAnchor", root, -700, -400).transform);
        State<HeatwaveLadderIdleState>(truck, "m_HeatwaveLadderStateId", "IDLE_STATE");
        State<HeatwaveLadderMovingState>(truck, "m_HeatwaveLadderStateId", "MOVING_STATE");
        State<HeatwaveLadderMountingState>(truck, "m_HeatwaveLadderStateId", "MOUNTING_STATE");
        State<HeatwaveLadderRetractingState>(truck, "m_HeatwaveLadderStateId", "RETRACTING_STATE");
        State<HeatwaveLadderOutroState>(truck, "m_HeatwaveLadderStateId", "OUTRO_STATE", "m_HidePositonAnchor", Go("HideAnchor", root, -1600, -400).transform);
        HeatwaveLadderContext heatwave = Add<HeatwaveLadderContext>(truck, "m_Truck", truckAnimation, "m_Ladder", ladder.transform,
            "m_LadderDivisions", new[] { bottom, top }, "m_MaxExtension", 1600f);

        GameObject humans = Go("Humans", root);
        LadderHumansController humansController = name == "AVALANCHE_LADDER" ? Add<AvalancheLadderHumanController>(humans) : Add<LadderHumansController>(humans);
        Transform[] anchors = new Transform[WINDOWS.Length];
        for (int i = 0; i < anchors.Length; i++)
        {
            anchors[i] = Go("Anchor" + (i + 1), humans, WINDOWS[i].x, WINDOWS[i].y).transform;
            Go("Window", anchors[i].gameObject).SetActive(false);
        }
        Set(humansController, "m_BaseHumanContext", Human(humans), "m_SpawnAnchors", anchors, "m_NbSpawnPointByRow", new[] { 1, 1, 1 });

        GameObject bar = Go("ProgressionBar", root, 900, 480);
        GameObject objective = Go("Objective", bar);
        Add<MeshRenderer>(Go("Mesh", objective));
        Add<ProgressionBar>(bar, "m_ObjectiveIcon", Add<ObjectiveIcon>(objective), "m_BarRightEnd", BarPart(bar, "Right"),
            "m_BarMiddle", BarPart(bar, "Middle"), "m_BarLeftEnd", BarPart(bar, "Left"));
        GPSArrow arrow = Add<GPSArrow>(Go("GPSArrow", root), "m_ArrowContainer", Go("Arrow", root), "m_GameCamera", cameraObject.GetComponent<Camera>());

        LadderController controller = Add<LadderController>(Go("Controller", root), "m_MinigameContext", context, "m_HeatwaveLadderContext", heatwave,
            "m_HumanController", humansController, "m_ProgressionBar", bar.GetComponent<ProgressionBar>(), "m_SafeSpot", Go("SafeSpot", root, -900, -450).transform,
            "m_GPSArrow", arrow, "m_Top", Go("Top", root, 0, 1620).transform, "m_Bottom", Go("Bottom", root, 0, -540).transform, "m_NbOfRow", 3);
        Set(context, "m_MinigameController", controller);
        return root;
    }

    // A division of the ladder lying along +x from the pivot, 300 units long.
    static LadderDivision Division(GameObject ladder, string name)
    {
        GameObject division = Go(name, ladder);
        return Add<LadderDivision>(division, "m_Bottom", Go("Bottom", division).transform, "m_Top", Go("Top", division, 300, 0).transform);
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
