// The Morbots dig prefab "MORBOTS_DIG": the Dig grid, Boulder's vehicle, GPS arrow and camera as DigPrefab builds them,
// with Heatwave spraying the morbots, Chase patrolling with his searchlight, the helicopter hovering, and the outro's
// water plane that fills the hole (its transitions played from the third).
using System;
using System.Collections.Generic;
using DigMinigame;
using UnityEngine;
using static Build;
using static MinigameBuild;

/// <summary>
/// Builds the MORBOTS_DIG object tree. Register hands Build to MinigameBuild under KEY, and Water
/// makes the controller the dig controller receives for the outro.
/// </summary>
static class MorbotsDigPrefab
{
    public const string KEY = "MORBOTS_DIG";
    /// <summary>
    /// Edge length of one grid tile in world units; it becomes the 60 by 60 m_TileDimension of the
    /// GridController.
    /// </summary>
    const float SIZE = 60f;

    public static void Register()
    {
        MinigameBuild.Register(KEY, Build);
    }

    public static GameObject Build()
    {
        GameObject root = Go(KEY);
        DigMinigameContext context = Add<DigMinigameContext>(root);
        GameObject cameraObject = Go("Camera", root);
        Transform middle = Go("Middle", root).transform;
        // Both camera limits are the single Middle transform, placed at the root's origin.
        Add<MiniGameCameraHandler>(cameraObject, "m_Camera", Camera(cameraObject), "m_BottomLeftLimit", middle, "m_TopRightLimit", middle);

        GameObject controller = Go("Controller", root);
        GameObject grid = Go("Grid", controller, -150, -180);
        Add<GridConfigurationGenerator>(grid);
        var pairs = new List<TileTypeGameObjectsPair>();
        // For each tile type, loads the object at DigPrefab.TILE_PATH plus the type's name and
        // takes its Tile, so each type maps to a list of exactly one tile.
        foreach (Tile.eTileType type in Enum.GetValues(typeof(Tile.eTileType)))
        {
            var pair = new TileTypeGameObjectsPair();
            Set(pair, "m_Key", type, "m_Value", new List<Tile> { Resources.Load<GameObject>(DigPrefab.TILE_PATH + type).GetComponent<Tile>() });
            pairs.Add(pair);
        }
        var tilesPerType = new DictionaryOfTilesForTileType();
        Set(tilesPerType, "m_KeyValuePairList", pairs);
        // The pair list was written through a field, not loaded by Unity's serializer, so
        // OnAfterDeserialize is called by hand. It must run after the list is set just above.
        tilesPerType.OnAfterDeserialize();
        Add<GridController>(grid, "m_TileDimension", new Vector2(SIZE, SIZE), "m_TilesPerType", tilesPerType);
        // The list holds one path only, under key "Boulder"; the loader is handed to the dig
        // controller as its boulder loader.
        ResourceAssetLoader.Loader loader = Add<ResourceAssetLoader.Loader>(Go("BoulderLoader", controller),
            "m_AssetPathList", new[] { new ResourceAssetLoader.AssetBundleTable.AssetPath { key = "Boulder", path = DigPrefab.BOULDER_PATH } });

        Add<DigMinigameIntroState>(Go("Intro", root), "m_IntroTarget1", Go("IntroTarget", root, 100, 0).transform);
        Add<DigMinigameActiveState>(Go("Active", root));
        GameObject outro = Go("Outro", root);
        Add<DigMinigameOutroState>(outro, "m_CameraAnchor", Go("CameraAnchor", root, 0, -100).transform);

        // The helicopter is built before the controller because HelicopterContext, further down,
        // needs it.
        GameObject helicopter = Helicopter(root);
        // Positions: the GPS arrow target is at (165, -150), the spray target at (300, -200), and
        // Chase's patrol path runs from (-300, -200) to (300, -200).
        MorbotsDigController dig = Add<MorbotsDigController>(controller, "m_MinigameContext", context, "m_BoulderLoader", loader,
            "m_GPSArrow", Arrow(root, cameraObject), "m_GPSArrowTarget", Go("ArrowTarget", root, 165, -150),
            "m_OutroController", Water(root, outro), "m_Heatwave", Heatwave(root), "m_HeatwaveTargetAnchor", Go("SprayTarget", root, 300, -200).transform,
            "m_Chase", Chase(root, true), "m_ChasePatrolPath", Path(Go("PatrolPath", root), new Vector3(-300, -200, 0), new Vector3(300, -200, 0)));
        // Unlike the lift prefab, which passes its controller into HelicopterContext, this passes
        // null, and the resulting context is set on dig afterwards.
        Set(dig, "m_Helicopter", HelicopterContext(root, helicopter, null, "MorbotAnchor"));
        // Context and controller refer to each other: dig received the context when it was added,
        // and the context gets dig here, last.
        Set(context, "m_MinigameController", dig);
        return root;
    }

    // The water plane and its steam under the outro state, with three transitions (Init starts at the third, of one second).
    static MorbotsDigOutroController Water(GameObject root, GameObject outro)
    {
        GameObject water = Go("Water", outro);
        var transitions = new List<MorbotsDigOutroController.sWaterTransition>();
        // Each transition goes 50 units up and ends where the next begins: i 0 runs -300 to -250,
        // i 1 runs -250 to -200, and i 2 runs -200 to -150, each with a timer of 1.
        for (int i = 0; i < 3; i++)
        {
            transitions.Add(new MorbotsDigOutroController.sWaterTransition { From = Go("WaterFrom" + i, water, 0, -300 + 50 * i).transform,
                To = Go("WaterTo" + i, water, 0, -250 + 50 * i).transform, timer = 1f });
        }
        // The steam particle list holds one system, created under the water object.
        return Add<MorbotsDigOutroController>(water, "m_WaterPlane", Go("WaterPlane", water), "m_WaterSteamAnchor", Go("SteamAnchor", water).transform,
            "m_WaterTransitionSequence", transitions, "m_WaterSteamParticles", new List<ParticleSystem> { Particles("Steam", water) });
    }
}
