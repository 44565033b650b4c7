// The Sonar minigame prefabs "<DISASTER>_SONAR" (Boulder's bot form: VOLCANO, EARTHQUAKE, AVALANCHE): Boulder above
// the ground, the projection circle the taps move, the nanites, the echoes, and under the ground a power grid of
// connectors, circuits and generators, on a 1920x1080 level seen whole by the main camera (world = screen - (960, 540)).
// On the volcano a meteor falls first and Blades drops Boulder in; elsewhere Boulder smashes the ground at once.
using System.Collections.Generic;
using UnityEngine;
using static Build;
using static MinigameBuild;

public static partial class Scenes
{
    /// <summary>
    /// Registers the three sonar levels plus two shared prefabs, the probe and the lightning bolt,
    /// each under its own path.
    /// </summary>
    static partial void RegisterSonarPrefabs()
    {
        MinigameBuild.Register(SonarPrefab.Keys, SonarPrefab.Build);
        Resources.RegisterPrefab("Prefabs/SonarMiniGame/Probe", SonarPrefab.Probe);
        Resources.RegisterPrefab("Prefabs/common/Lightning", SonarPrefab.Lightning);
    }
}

static class SonarPrefab
{
    /// <summary>
    /// Build picks its variant from the VOLCANO prefix, so only the first key gets the meteor and
    /// drop intro.
    /// </summary>
    public static readonly string[] Keys = { "VOLCANO_SONAR", "EARTHQUAKE_SONAR", "AVALANCHE_SONAR" };

    public static GameObject Probe()
    {
        GameObject probe = Go("Probe");
        Particles("Sparks", probe);
        Add<Probe>(probe);
        return probe;
    }

    /// <summary>
    /// A LineRenderer with two positions draws one straight segment; the Lightning component sits
    /// on the root and the line components on its Line child.
    /// </summary>
    public static GameObject Lightning()
    {
        GameObject lightning = Go("Lightning");
        GameObject line = Go("Line", lightning);
        Add<LineRenderer>(line).positionCount = 2;
        Add<LightningLineRenderer>(line);
        Add<Lightning>(lightning);
        return lightning;
    }

    public static GameObject Build(string name)
    {
        GameObject root = Go(name);
        MinigameContext context = Add<BoulderSonarMinigameContext>(root);
        bool volcano = name.StartsWith("VOLCANO");
        // The intro object is made once; the smash intro is added at once, but the volcano intro
        // is added later, after the meteors and drop event it references exist.
        GameObject introGo = Go("Intro", root);
        if (!volcano)
        {
            Add<BoulderSonarSmashIntroState>(introGo);
        }
        Add<BoulderSonarActionState>(Go("Active", root));
        Add<BoulderSonarOutroState>(Go("Outro", root));

        // Boulder hangs from root by default; on the volcano it goes under the Blades container,
        // so it follows that container's transform while the drop event moves it.
        GameObject boulderParent = root;
        BladesBoulderDropEvent dropEvent = null;
        if (volcano)
        {
            // Only the volcano variant calls CameraHandler, on an object named GameCamera.
            GameObject cameraObject = Go("GameCamera", root);
            CameraHandler(cameraObject, root);
            GameObject eventGo = Go("DropEvent", root);
            GameObject container = Go("Blades", eventGo);
            boulderParent = container;
            dropEvent = Add<BladesBoulderDropEvent>(eventGo, "m_AnimContainer", container, "m_StartAnchor", Go("DropStart", root, -1200, 300).transform,
                "m_DropAnchor", Go("DropAt", root, 0, 500).transform, "m_EndAnchor", Go("DropEnd", root, 1200, 500).transform);
            GameObject meteorGo = Go("IntroMeteor", root);
            Add<MovingObject>(meteorGo);
            // MovingObject is added first so GetComponent can find it; the meteor's points are
            // local to this object, falling from (800, 700) to (300, -200) while the shadow runs
            // along y -300 between the same x values.
            IntroMeteor meteor = Add<IntroMeteor>(meteorGo, "m_MovingObject", meteorGo.GetComponent<MovingObject>(), "m_FallingMeteor", Go("Falling", meteorGo),
                "m_FallingMeteorStart", Go("FallStart", meteorGo, 800, 700).transform, "m_FallingMeteorEnd", Go("FallEnd", meteorGo, 300, -200).transform,
                "m_FallingMeteorShadow", Go("Shadow", meteorGo), "m_FallingMeteorShadowStart", Go("ShadowStart", meteorGo, 800, -300).transform,
                "m_FallingMeteorShadowEnd", Go("ShadowEnd", meteorGo, 300, -300).transform,
                "m_MeteorFlashContainer", Go("Flash", meteorGo), "m_MeteorSmoke", Particles("Smoke", meteorGo));
            GameObject meteorsGo = Go("Meteors", root);
            // Both hazard meteors start at (900, 700) and end at x 200 times the index: Meteor0 at
            // (0, 100), Meteor1 at (200, 100).
            for (int i = 0; i < 2; i++)
            {
                GameObject m = Go("Meteor" + i, meteorsGo);
                Add<HazardMeteor>(m, "m_FallingMeteor", Go("Falling", m), "m_FallingMeteorStart", Go("Start", m, 900, 700).transform,
                    "m_FallingMeteorEnd", Go("End", m, 200 * i, 100).transform, "m_MeteorSmoke", Particles("Smoke", m));
            }
            MeteorController meteors = Add<MeteorController>(meteorsGo);
            Add<BoulderSonarVolcanoIntroState>(introGo, "m_MeteorRace", meteor, "m_MeteorController", meteors, "m_BoulderDropEvent", dropEvent);
        }
        // On the volcano the boulder starts at the container's origin; elsewhere it stands at (0,
        // 300), which is also where the volcano's drop target sits.
        GameObject boulderGo = Go("Boulder", boulderParent, 0, volcano ? 0 : 300);
        Animation anim = Anim(boulderGo, "Idle", 1f, "Smash", 1.2f, "Victory", 2f);
        Add<BoulderSonarIdleState>(Go("Idle", boulderGo), "m_BoulderSonarStateId", "IDLE_STATE");
        // The fists' hit time of 0.6 is half of the 1.2-second Smash clip made above.
        Add<BoulderSonarSmashState>(Go("Smash", boulderGo), "m_BoulderSonarStateId", "SMASHING_STATE", "m_FistsHitGroundTime", 0.6f);
        Add<BoulderSonarVictoryState>(Go("Victory", boulderGo), "m_BoulderSonarStateId", "VICTORY_STATE");
        if (volcano)
        {
            // Hooked and dropping states exist only on the volcano; the shadow starts 100 below
            // the boulder, and its final point (0, 200) is likewise 100 below the drop target.
            Add<BoulderSonarState>(Go("Hooked", boulderGo), "m_BoulderSonarStateId", "HOOKED_STATE");
            GameObject shadow = Go("BoulderShadow", boulderGo, 0, -100);
            Add<BoulderSonarDropState>(Go("Drop", boulderGo), "m_BoulderSonarStateId", "DROPPING_STATE", "m_DropTarget", Go("DropTarget", root, 0, 300).transform,
                "m_DustParticle", Particles("Dust", boulderGo), "m_BoulderShadow", shadow, "m_FinalShadowPosition", Go("ShadowTarget", root, 0, 200).transform);
        }
        BoulderSonar boulder = Add<BoulderSonar>(boulderGo, "m_BoulderAnimation", anim);
        // The drop event was made before the boulder, so its m_Boulder is filled in now; outside
        // the volcano dropEvent is still null and this is skipped.
        if (volcano)
        {
            Set(dropEvent, "m_Boulder", boulder);
        }

        GameObject projCamGo = Go("ProjectionCamera", root);
        Camera projCam = Camera(projCamGo);
        // For an orthographic camera, orthographicSize 100 is half the view height, giving 200
        // world units; the collider on the same object gets radius 150.
        projCam.orthographicSize = 100f;
        CircleCollider2D circle = Add<CircleCollider2D>(projCamGo);
        circle.radius = 150f;
        MeshRenderer underground = Sprite("Underground", root).GetComponent<MeshRenderer>();
        MeshRenderer projection = Sprite("UndergroundProjection", root).GetComponent<MeshRenderer>();
        // The underground and its projection are two sprite renderers at the root's origin, handed
        // with the projection camera and its collider to one ProjectionController.
        ProjectionController projectionController = Add<ProjectionController>(Go("Projection", root), "m_ProjectionCamera", projCam,
            "m_ProjectionCameraCollider", circle, "m_UnderGround", underground, "m_UnderGroundProjection", projection);

        GameObject mapCamGo = Go("MapCamera", root);
        Camera mapCam = Camera(mapCamGo);
        GameObject canvasGo = Go("Canvas", root);
        // The canvas object draws through a new material on the Sprites/Default shader, and the
        // drawing canvas takes a size of 256.
        Add<MeshRenderer>(canvasGo).sharedMaterial = new Material(Shader.Find("Sprites/Default"));
        TelraTia.Drawing.Canvas canvas = Add<TelraTia.Drawing.Canvas>(canvasGo, "m_CanvasSize", 256f);
        ProjectionCanvasController canvasController = Add<ProjectionCanvasController>(Go("CanvasController", root), "m_Canvas", canvas, "m_Camera", mapCam);

        GameObject naniteGo = Go("Nanite", root);
        Nanite nanite = Add<Nanite>(naniteGo, "m_MoveNaniteParticleSytems", new[] { Particles("Move", naniteGo) },
            "m_RepairNaniteParticleSystem", Particles("Repair", naniteGo), "m_DisperseNaniteParticleSystem", Particles("Disperse", naniteGo), "m_NaniteLightning", Particles("Lightning", naniteGo));
        NaniteController naniteController = Add<NaniteController>(Go("NaniteController", root), "m_Nanite", nanite);

        GameObject echoesGo = Go("Echoes", root);
        Echoes echoes = Add<Echoes>(echoesGo, "m_Echoes", new[] { Sprite("Echo", echoesGo) });
        GameObject hintGo = Go("HandTapHint", root);
        HandTapHint hint = Add<HandTapHint>(hintGo, "m_HintObject", Go("Hand", hintGo));

        ProgressionBar progression = Bar(root, true, true);

        // The grid: S -(B1)- A - G1, A -(B2)- G2.
        GameObject grid = Go("Grid", root);
        CircuitConnector s = Connector(grid, "S", -600, -300);
        CircuitConnector a = Connector(grid, "A", 0, -300);
        CircuitConnector g1 = Connector(grid, "G1", 600, -300);
        CircuitConnector g2 = Connector(grid, "G2", 0, -480);
        CircuitConnection b1, b2;
        // Connection sprites sit midway between their connectors: SA at x -300 between -600 and 0,
        // AG1 at x 300, AG2 at y -390 between -300 and -480.
        Circuit(grid, "SA", s, a, -300, -300, out b1);
        // AG1 is made without a CircuitConnection, so it has nothing to break, and only b1 and b2
        // can go into the configuration.
        Circuit(grid, "AG1", a, g1, 300, -300, out _, false);
        Circuit(grid, "AG2", a, g2, 0, -390, out b2);
        // Gen1 sits 100 past G1 on x and Gen2 40 below G2, each fed by only that one connector.
        UndergroundGenerator gen1 = Generator(grid, "Gen1", 700, -300, g1);
        UndergroundGenerator gen2 = Generator(grid, "Gen2", 0, -520, g2);
        // The single configuration, ID A, marks SA and AG2 broken; both are non-null because their
        // circuits were built with a connection.
        var config = new UndergroundCircuitController.CircuitConfiguration { ID = "A", BrokenConnections = new List<CircuitConnection> { b1, b2 } };
        UndergroundCircuitController circuits = Add<UndergroundCircuitController>(grid, "m_StartingConnector", s,
            "m_Configurations", new[] { config }, "m_CircuitOutputs", new[] { gen1, gen2 });

        GameObject controllerGo = Go("Controller", root);
        BoulderSonarController controller = Add<BoulderSonarController>(controllerGo, "m_MinigameContext", context, "m_NaniteController", naniteController,
            "m_ProjectionController", projectionController, "m_ProjectionCanvasController", canvasController, "m_CircuitController", circuits,
            "m_ProgressionBar", progression, "m_Boulder", boulder, "m_Echoes", echoes, "m_HandTapHint", hint);
        Set(context, "m_MinigameController", controller);
        return root;
    }

    static CircuitConnector Connector(GameObject grid, string name, float x, float y)
    {
        return Add<CircuitConnector>(Go(name, grid, x, y));
    }

    /// <summary>
    /// x and y place only the connection object, while the Circuit object itself is made at the
    /// grid's origin; the out parameter stays null when withConnection is false.
    /// </summary>
    static void Circuit(GameObject grid, string name, CircuitConnector first, CircuitConnector second, float x, float y, out CircuitConnection connection, bool withConnection = true)
    {
        GameObject go = Go(name, grid);
        connection = null;
        if (withConnection)
        {
            GameObject c = Go(name + "Connection", go, x, y);
            connection = Add<CircuitConnection>(c, "m_RepairedSprite", Sprite("Repaired", c), "m_BrokenSprite", Sprite("Broken", c));
        }
        Circuit circuit = Add<Circuit>(go, "m_FirstConnector", first, "m_SecondConnector", second);
        // Each circuit is added to both connectors' Circuits lists, so either end can reach it.
        first.Circuits.Add(circuit);
        second.Circuits.Add(circuit);
    }

    static UndergroundGenerator Generator(GameObject grid, string name, float x, float y, CircuitConnector connector)
    {
        GameObject go = Go(name, grid, x, y);
        ElectrifiedObject light = Add<ElectrifiedObject>(Go("Light", go));
        // The two lightning anchors sit 20 to each side of the generator, and its Light child is
        // its only electrified object.
        return Add<UndergroundGenerator>(go, "m_LightningAnchor1", Go("Anchor1", go, -20, 0).transform, "m_LightningAnchor2", Go("Anchor2", go, 20, 0).transform,
            "m_Connectors", new[] { connector }, "m_ElectrifiedObjects", new[] { light });
    }
}
