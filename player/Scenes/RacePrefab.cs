// The Race minigame prefabs "<DISASTER>_RACE": three lanes across the screen (lane 0 lowest), Chase's car with its five
// states, the scrolling track, the obstacle spawner and its obstacle prefab, the progression bar and the minigame's
// camera (a 1920x1080 level seen whole, one world unit a pixel).
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using static Build;
using static MinigameBuild;

public static partial class Scenes
{
    static partial void RegisterRacePrefabs()
    {
        RacePrefab.Register();
    }
}

static class RacePrefab
{
    // The disasters where a free player's missions ask the race (Chase's vehicle form); the Morbots boss's race is in
    // MorbotsRacePrefab. The avalanche starts only in the passenger pick-up intro, which needs humans: this one drives in.
    static readonly string[] Keys = { "VOLCANO_RACE", "WILDFIRE_RACE", "EARTHQUAKE_RACE", "AVALANCHE_RACE" };
    const string OBSTACLE = "Roadblock";

    public static void Register()
    {
        MinigameBuild.Register(Keys, Build);
        Resources.RegisterPrefab("Prefabs/ChaseRaceMiniGame/" + OBSTACLE, () => RaceObstacleTemplate(OBSTACLE));
    }

    static GameObject Build(string name)
    {
        bool avalanche = name == "AVALANCHE_RACE";
        GameObject root = Go(name);
        MinigameContext context = Add<MinigameContext>(root);
        RaceIntro intro = avalanche ? Add<AvalancheRaceIntro>(Go("Intro", root)) : Add<RaceIntro>(Go("Intro", root));
        Add<MinigameActiveState>(Go("Active", root));
        RaceOutro outro = avalanche ? Add<AvalancheRaceOutro>(Go("Outro", root)) : Add<RaceOutro>(Go("Outro", root));
        Set(intro, "m_RaceIntroType", RaceIntro.eRaceIntroType.MOVE_IN_SCREEN);
        Set(outro, "m_RaceOutroType", RaceOutro.eRaceOutroType.OUT_OF_SCREEN);
        if (avalanche)
        {
            GameObject snow = Go("Avalanche", root, -1300, 0);
            Avalanche slide = Add<Avalanche>(snow, "m_StartAnchor", Go("AvalancheStart", root, -1300, 0).transform, "m_EndAnchor", Go("AvalancheEnd", root, -800, 0).transform);
            Set(intro, "m_Avalanche", slide);
            Set(outro, "m_Avalanche", slide);
        }

        GameObject cameraObject = Go("Camera", root);
        CameraHandler(cameraObject, root);
        MotionBlur blur = Add<MotionBlur>(cameraObject);
        SpeedController speed = Add<SpeedController>(Go("Speed", root));

        Lane[] laneList = Lanes(root);

        TrackSliceController sliceController = Track(root);

        CarContext car = Car(root, speed);
        RaceObstacleSpawner spawner = Add<RaceObstacleSpawner>(Go("Spawner", root), "m_Car", car, "m_PrefabsName", new[] { OBSTACLE });

        ProgressionBar bar = Bar(root, true, true);

        RaceController race = Add<RaceController>(Go("Controller", root), "m_MinigameContext", context, "m_ProgressBar", bar,
            "m_SpeedController", speed, "m_SliceController", sliceController, "m_Lanes", laneList, "m_RaceObstacleSpawner", spawner,
            "m_CarContext", car, "m_MotionBlur", blur);
        Set(context, "m_MinigameController", race);
        return root;
    }
}
