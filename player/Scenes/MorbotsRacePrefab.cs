// The Morbots boss race "MORBOTS_RACE": the race of RacePrefab (three lanes, Chase's car, the track, the progression bar,
// the camera) with no timed spawning: two morbots ride ahead on their own lanes, shoot lasers and mortars at the car's lane,
// and each landed shot leaves a plasma obstacle there (city set, then forest set after the third dodge).
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using static Build;
using static MinigameBuild;

public static partial class Scenes
{
    /// <summary>
    /// Implements Scenes' partial registration hook by forwarding to Register.
    /// </summary>
    static partial void RegisterMorbotsRacePrefab()
    {
        MorbotsRacePrefab.Register();
    }
}

static class MorbotsRacePrefab
{
    const string KEY = "MORBOTS_RACE";
    /// <summary>
    /// These names are used twice: registered as prefabs under "Prefabs/ChaseRaceMiniGame/" and
    /// handed to the spawner as m_PrefabsName. Both uses read this one array, so they always match.
    /// </summary>
    static readonly string[] OBSTACLES = { "PlasmaLampPost", "PlasmaTree", "PlasmaHole" };
    /// <summary>
    /// One morbot and one lane per entry, at y 300 and 400 under the Morbots object.
    /// </summary>
    static readonly float[] MORBOTS_Y = { 300f, 400f };

    public static void Register()
    {
        MinigameBuild.Register(KEY, Build);
        foreach (string obstacle in OBSTACLES)
        {
            // A copy local to each iteration, so each lambda builds the template for its own
            // obstacle name.
            string name = obstacle;
            Resources.RegisterPrefab("Prefabs/ChaseRaceMiniGame/" + name, () => RaceObstacleTemplate(name));
        }
    }

    static GameObject Build()
    {
        GameObject root = Go(KEY);
        MinigameContext context = Add<MinigameContext>(root);
        // The intro uses MOVE_IN_SCREEN and the outro OUT_OF_SCREEN. Intro, active and outro are
        // created before the morbots controller exists and receive it only once it is built below.
        RaceMorbotsIntro intro = Add<RaceMorbotsIntro>(Go("Intro", root), "m_RaceIntroType", RaceIntro.eRaceIntroType.MOVE_IN_SCREEN);
        RaceMorbotsActive active = Add<RaceMorbotsActive>(Go("Active", root));
        RaceMorbotsOutro outro = Add<RaceMorbotsOutro>(Go("Outro", root), "m_RaceOutroType", RaceOutro.eRaceOutroType.OUT_OF_SCREEN);

        GameObject cameraObject = Go("Camera", root);
        CameraHandler(cameraObject, root);
        // The same blur component is later passed to the race controller.
        MotionBlur blur = Add<MotionBlur>(cameraObject);
        SpeedController speed = Add<SpeedController>(Go("Speed", root));

        Lane[] laneList = Lanes(root);

        TrackSliceController sliceController = Track(root);

        CarContext car = Car(root, speed);
        // The spawner holds the car and the three obstacle names; with manual spawn calls set, its
        // spawns come from calls rather than its own timing.
        RaceObstacleSpawner spawner = Add<RaceObstacleSpawner>(Go("Spawner", root), "m_Car", car, "m_PrefabsName", OBSTACLES, "m_DoManualSpawnCalls", true);

        GameObject morbotsObject = Go("Morbots", root);
        // The array length follows MORBOTS_Y, so each added height adds one morbot and one lane.
        var morbots = new MorbotsRace[MORBOTS_Y.Length];
        for (int i = 0; i < morbots.Length; i++)
        {
            // Each morbot gets its own lane object under Morbots, named MorbotLane plus its index,
            // and shares the car and speed controller.
            morbots[i] = Morbot("Morbot" + i, morbotsObject, RaceLane("MorbotLane" + i, morbotsObject, MORBOTS_Y[i]), car, speed);
        }
        MorbotsController morbotsController = Add<MorbotsController>(morbotsObject, "m_Spawner", spawner, "m_Morbots", morbots);
        // The forest event holds the morbots controller; the race controller's slice sequence is
        // what fires it.
        ProjectileTypeRaceEvent forest = Add<ProjectileTypeRaceEvent>(Go("ForestEvent", root), "m_MorbotController", morbotsController);
        Set(intro, "m_Controller", morbotsController, "m_Car", car);
        Set(active, "m_MorbotsController", morbotsController);
        Set(outro, "m_MorbotsController", morbotsController);

        ProgressionBar bar = Bar(root, true, true);

        // One sequence only: a SCRIPTED_EVENT with m_NumberOfObstacleToTrigger 3 that fires the
        // forest event built above.
        MorbotsRaceController race = Add<MorbotsRaceController>(Go("Controller", root), "m_MinigameContext", context, "m_ProgressBar", bar,
            "m_SpeedController", speed, "m_SliceController", sliceController, "m_Lanes", laneList, "m_RaceObstacleSpawner", spawner,
            "m_CarContext", car, "m_MotionBlur", blur, "m_Sequences", new[] { New(typeof(RaceController.SliceSequence),
                "m_Type", RaceController.SliceSequence.eType.SCRIPTED_EVENT, "m_NumberOfObstacleToTrigger", 3, "m_Event", forest) });
        // Set last, once the race controller exists, closing the context and controller reference
        // loop.
        Set(context, "m_MinigameController", race);
        return root;
    }

    // A morbot: its clips (the shot and the attack's end are events of "Shooting"), the root that recoils and the projectiles it
    // fires, two so that a second shot can fly while the first is in the air.
    static MorbotsRace Morbot(string name, GameObject parent, Lane lane, CarContext car, SpeedController speed)
    {
        // x 960 and the lane's local y. Lane and morbot share the Morbots parent, so the morbot
        // starts level with its lane.
        GameObject morbot = Go(name, parent, 960, lane.transform.localPosition.y);
        Animation animation = Anim(morbot, "Charging", 0.5f, "Holding", 0.3f);
        // Both added clips are legacy, as the legacy Animation component requires; of the two,
        // only RollingFast is set to loop.
        var rolling = new AnimationClip { name = "RollingFast", length = 1f, legacy = true, wrapMode = WrapMode.Loop };
        var shooting = new AnimationClip { name = "Shooting", length = 0.5f, legacy = true };
        shooting.AddEvent(new AnimationEvent { functionName = "OnProjectileShot", time = 0.1f });
        // The second event sits at 0.5, the clip's full length, so it fires as Shooting ends.
        shooting.AddEvent(new AnimationEvent { functionName = "OnAttackAnimEnded", time = 0.5f });
        animation.AddClip(rolling, rolling.name);
        animation.AddClip(shooting, shooting.name);
        // The sprite lives under Shake, which is handed over as the shake root, so that root
        // carries the visuals.
        GameObject shake = Go("Shake", morbot);
        Sprite("Sprite", shake);
        GameObject mortarRoot = Go("Mortars", morbot);
        for (int i = 0; i < 2; i++)
        {
            GameObject projectile = Go("Projectile" + i, mortarRoot);
            // Each path is created as a sibling of its projectile under Mortars, with three
            // points: start and end at the origin, and the middle at (-150, 300).
            BezierPath path = Add<BezierPath>(Go("Path", mortarRoot), "m_Points", new[] { Vector3.zero, new Vector3(-150, 300, 0), Vector3.zero });
            Add<RaceBlastProjectile>(projectile, "m_LaserRenderer", Sprite("Laser", projectile).GetComponent<MeshRenderer>(),
                "m_MortarRenderer", Sprite("Mortar", projectile).GetComponent<MeshRenderer>(), "m_BlastHeat", Particles("BlastHeat", projectile), "m_Path", path);
        }
        // Field names such as m_MorbtosAnimations are used as they stand; Mortars and Shake are
        // passed as roots.
        return Add<MorbotsRace>(morbot, "m_Car", car, "m_SpeedController", speed, "m_Lane", lane, "m_MorbtosAnimations", animation,
            "m_MortarRoot", mortarRoot, "m_ShakeRoot", shake);
    }
}
