// The Ladder minigame prefabs "<DISASTER>_LADDER": Heatwave's truck backing in at the bottom left with its ladder (two
// divisions on a pivot), three humans at the windows of a building, the safe spot, the progression bar, the GPS arrow
// and the minigame's camera on a level twice as tall as the screen (the view starts on its bottom, world = screen - (960, 540)).
using UnityEngine;
using static Build;
using static MinigameBuild;

public static partial class Scenes
{
    static partial void RegisterLadderPrefabs()
    {
        MinigameBuild.Register(LadderPrefab.Keys, LadderPrefab.Build);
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
        CameraHandler(cameraObject, root, 1620);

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
        Set(humansController, "m_BaseHumanContext", LiftedHuman(humans), "m_SpawnAnchors", anchors, "m_NbSpawnPointByRow", new[] { 1, 1, 1 });

        ProgressionBar bar = Bar(root, false, false);
        GPSArrow arrow = Arrow(root, cameraObject);

        LadderController controller = Add<LadderController>(Go("Controller", root), "m_MinigameContext", context, "m_HeatwaveLadderContext", heatwave,
            "m_HumanController", humansController, "m_ProgressionBar", bar, "m_SafeSpot", Go("SafeSpot", root, -900, -450).transform,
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
}
