// The Dig minigame prefabs "<DISASTER>_DIG": Boulder's vehicle on the start tile of a 9x6 grid of 60-unit tiles (the
// layout of config DIG_CONFIGS, rows slanted 39 units left each), the GPS arrow toward the end tile, and the minigame's
// camera held on the grid's middle (world 0, 0) by its limits; after the intro's zoom it shows 250 units above and below.
// The avalanche's adds the garage and four humans waiting at it.
using System;
using System.Collections.Generic;
using DigMinigame;
using UnityEngine;
using static Build;
using static MinigameBuild;

public static partial class Scenes
{
    /// <summary>
    /// Build loads the tile and boulder prefabs back by path, so these registrations must be in
    /// place by the time it runs; a tile's path is TILE_PATH plus the enum name, such as
    /// Prefabs/Minigames/Dig/Tile_FOUR.
    /// </summary>
    static partial void RegisterDigPrefabs()
    {
        foreach (Tile.eTileType type in Enum.GetValues(typeof(Tile.eTileType)))
        {
            // Each factory captures its own copy of the type.
            Tile.eTileType tileType = type;
            Resources.RegisterPrefab(DigPrefab.TILE_PATH + tileType, () => DigPrefab.TileTemplate(tileType));
        }
        Resources.RegisterPrefab(DigPrefab.BOULDER_PATH, DigPrefab.Boulder);
        MinigameBuild.Register(DigPrefab.Keys, DigPrefab.Build);
        MorbotsDigPrefab.Register();
    }
}

/// <summary>
/// Build puts together one dig minigame from the prefabs that TileTemplate and Boulder make, which
/// it loads by path; Fill turns side-keyed values into the serialized dictionaries that the tiles
/// and the vehicle read.
/// </summary>
static class DigPrefab
{
    // The disasters where Boulder's vehicle form has a minigame; the Morbots. dig is in MorbotsDigPrefab.
    public static readonly string[] Keys = { "VOLCANO_DIG", "WILDFIRE_DIG", "AVALANCHE_DIG" };
    public const string TILE_PATH = "Prefabs/Minigames/Dig/Tile_";
    public const string BOULDER_PATH = "Prefabs/Minigames/Dig/Boulder";
    /// <summary>
    /// Edge of one tile in world units: the grid's tile dimension and the unit of each diggable
    /// box.
    /// </summary>
    const float SIZE = 60f;
    /// <summary>
    /// The order of sides used for the dirt piles, the hints and every side-keyed dictionary.
    /// </summary>
    static readonly eOrientation[] SIDES = { eOrientation.NORTH, eOrientation.SOUTH, eOrientation.EAST, eOrientation.WEST };

    public static GameObject Build(string name)
    {
        bool avalanche = name == "AVALANCHE_DIG";
        GameObject root = Go(name);
        DigMinigameContext context = Add<DigMinigameContext>(root);
        GameObject cameraObject = Go("Camera", root);
        Transform middle = Go("Middle", root).transform;
        Add<MiniGameCameraHandler>(cameraObject, "m_Camera", Camera(cameraObject), "m_BottomLeftLimit", middle, "m_TopRightLimit", middle);
        Transform introTarget = Go("IntroTarget", root, 100, 0).transform;

        GameObject controller = Go("Controller", root);
        GameObject grid = Go("Grid", controller, -150, -180);
        Add<GridConfigurationGenerator>(grid);
        // The tile-type dictionary is built the way a scene file stores it: a list of pairs, each
        // type with a one-item list holding its tile prefab's Tile, then OnAfterDeserialize as
        // after loading.
        var tilesPerType = new DictionaryOfTilesForTileType();
        var pairs = new List<TileTypeGameObjectsPair>();
        foreach (Tile.eTileType type in Enum.GetValues(typeof(Tile.eTileType)))
        {
            var pair = new TileTypeGameObjectsPair();
            Set(pair, "m_Key", type, "m_Value", new List<Tile> { Resources.Load<GameObject>(TILE_PATH + type).GetComponent<Tile>() });
            pairs.Add(pair);
        }
        Set(tilesPerType, "m_KeyValuePairList", pairs);
        tilesPerType.OnAfterDeserialize();
        Add<GridController>(grid, "m_TileDimension", new Vector2(SIZE, SIZE), "m_TilesPerType", tilesPerType);
        // The vehicle is not placed in this prefab; the loader has one entry, key Boulder,
        // pointing at BOULDER_PATH.
        ResourceAssetLoader.Loader loader = Add<ResourceAssetLoader.Loader>(Go("BoulderLoader", controller),
            "m_AssetPathList", new[] { new ResourceAssetLoader.AssetBundleTable.AssetPath { key = "Boulder", path = BOULDER_PATH } });
        GPSArrow arrow = Arrow(root, cameraObject);

        DigMinigameController dig;
        if (avalanche)
        {
            // The garage at (250, -200) opens with a one-second OpenDoor clip.
            GameObject garageObject = Go("Garage", root, 250, -200);
            AvalancheGarage garage = Add<AvalancheGarage>(garageObject, "m_Animation", Anim(garageObject, "OpenDoor", 1f),
                "m_SoundHint", Add<TapHint>(Go("SoundHint", garageObject)), "m_SnowOverlay", Sprite("Snow", garageObject), "m_ParticleSystem", Particles("Snow", garageObject));
            GameObject humans = Go("Humans", root);
            var anchors = new Transform[4];
            for (int i = 0; i < anchors.Length; i++)
            {
                // The four anchors sit 20 units apart at x 220, 240, 260 and 280, y -220, beside
                // the garage.
                anchors[i] = Go("Anchor" + (i + 1), humans, 220 + 20 * i, -220).transform;
            }
            // A single human serves as the base context the humans controller gets along with the
            // anchors.
            HumansController humansController = Add<HumansController>(humans, "m_BaseHumanContext", Human(humans), "m_SpawnAnchors", anchors);
            // Only the avalanche's intro state gets the garage.
            Add<AvalancheDigMinigameIntroState>(Go("Intro", root), "m_IntroTarget1", introTarget, "m_Garage", garage);
            dig = Add<AvalancheDigController>(controller, "m_HumanController", humansController, "m_Garage", garage);
        }
        else
        {
            // Wildfire has its own intro state; the volcano uses the base one.
            if (name == "WILDFIRE_DIG")
            {
                Add<WildfireDigIntroState>(Go("Intro", root), "m_IntroTarget1", introTarget);
            }
            else
            {
                Add<DigMinigameIntroState>(Go("Intro", root), "m_IntroTarget1", introTarget);
            }
            dig = Add<DigMinigameController>(controller);
        }
        Add<DigMinigameActiveState>(Go("Active", root));
        Add<DigMinigameOutroState>(Go("Outro", root), "m_CameraAnchor", Go("CameraAnchor", root, 0, -100).transform);
        // Set finds fields through base types, so these fields reach the avalanche controller too;
        // the arrow target sits at (165, -150).
        Set(dig, "m_MinigameContext", context, "m_BoulderLoader", loader, "m_GPSArrow", arrow, "m_GPSArrowTarget", Go("ArrowTarget", root, 165, -150));
        // The link runs both ways: the context points at whichever controller the branch chose, so
        // this must come after it.
        Set(context, "m_MinigameController", dig);
        return root;
    }

    // A tile: its ground (a blank text, so that the console's screen lists it until the tile is dug), the path
    // indicator the boulder moves to, a dirt pile per side, a blocker or, on a tile one can dig, a box of the cells it covers.
    public static GameObject TileTemplate(Tile.eTileType type)
    {
        // Width and height in cells: FOUR is 2x2, H2 2x1, H3 3x1, V2 1x2, V3 1x3, any other type
        // 1x1.
        int width = type == Tile.eTileType.FOUR || type == Tile.eTileType.H2 ? 2 : type == Tile.eTileType.H3 ? 3 : 1;
        int height = type == Tile.eTileType.FOUR || type == Tile.eTileType.V2 ? 2 : type == Tile.eTileType.V3 ? 3 : 1;
        // Only ONE_BLOCKING gets a Blocker and no dig target; every other tile has a null
        // m_Blocker.
        bool blocking = type == Tile.eTileType.ONE_BLOCKING;
        GameObject tile = Go("Tile_" + type);
        GameObject ground = Go("Ground", tile);
        Add<TextMesh>(ground).text = "";
        GameObject path = Go("Path", tile);
        GameObject pathSprite = Sprite("PathSprite", path).gameObject;
        pathSprite.SetActive(false);
        GameObject blocker = blocking ? Go("Blocker", tile) : null;
        if (!blocking)
        {
            GameObject target = Go("Target", tile);
            // Covers all its cells: an H3 tile gets a 180 by 60 box.
            Add<BoxCollider2D>(target).size = new Vector2(width * SIZE, height * SIZE);
            Add<MinigameTargettableObject>(target);
        }
        // One hidden dirt pile per side.
        var piles = new Dictionary<eOrientation, GameObject>();
        foreach (eOrientation side in SIDES)
        {
            piles[side] = Go("Dirt" + side, tile);
            piles[side].SetActive(false);
        }
        Tile component = Add<Tile>(tile, "m_TileType", type, "m_TileGround", ground, "m_Blocking", blocking, "m_PathIndicator", path,
            "m_Blocker", blocker, "m_PathIndicatorSpriteObject", pathSprite);
        var dirt = new DictionaryOfNeighbouringDirtPiles();
        Fill(dirt, typeof(SideDirtPair), side => new List<GameObject> { piles[side] });
        var neighbours = new DictionaryOfNeighbouringTiles();
        // Each side starts with no neighbouring tile.
        Fill(neighbours, typeof(NeighbouringTilesPair), side => new List<Tile>());
        Set(component, "m_DirtPiles", dirt, "m_NeighbooringTiles", neighbours);
        return tile;
    }

    // Boulder's vehicle (a blank text: the screen lists it): front and back with their clips and splashes, the trail,
    // a hint per side, and its states.
    public static GameObject Boulder()
    {
        GameObject boulder = Go("Boulder");
        Add<TextMesh>(boulder).text = "";
        GameObject front = Side("Front", boulder);
        GameObject back = Side("Back", boulder);
        GameObject trail = Go("Trail", boulder);
        ParticleSystem particles = Particles("TrailParticles", trail);
        GameObject hints = Go("Hints", boulder);
        var hintMap = new Dictionary<eOrientation, BaseHint>();
        foreach (eOrientation side in SIDES)
        {
            GameObject hint = Go("Hint" + side, hints);
            // Each side's hint gets an Arrow child and a one-second Hint clip, and its
            // m_AnimationName names that clip.
            hintMap[side] = Add<BaseHint>(hint, "m_HintObject", Go("Arrow", hint), "m_Animation", Anim(hint, "Hint", 1f), "m_AnimationName", "Hint");
        }
        // The states come first as child objects named after their types; the context is added
        // last with the front, back, trail and hints.
        State<BoulderDigIntroState>(boulder);
        State<BoulderDigIdleState>(boulder);
        State<BoulderDigMovingState>(boulder);
        State<BoulderDigEndState>(boulder);
        var hintDictionary = new DictionaryOfDirectionalHints();
        Fill(hintDictionary, typeof(DirectionHintPair), side => hintMap[side]);
        Add<BoulderDigContext>(boulder, "m_FrontAnimation", front, "m_BackAnimation", back, "m_TrailObject", trail,
            "m_TrailObjectParticleSystem", particles, "m_Hints", hintDictionary, "m_BaseHintObject", hints);
        return boulder;
    }

    /// <summary>
    /// A side of the vehicle: Idle (1 s) and Moving (0.5 s) clips and a splash controller with
    /// Discovered and Digging children.
    /// </summary>
    static GameObject Side(string name, GameObject boulder)
    {
        GameObject side = Go(name, boulder);
        Anim(side, "Idle", 1f, "Moving", 0.5f);
        GameObject splash = Go("Splash", side);
        Add<BoulderSplashAnimationController>(splash, "m_DiscoveredSplashObjectAnimation", Go("Discovered", splash), "m_DiggingSplashObjectAnimation", Go("Digging", splash));
        return side;
    }

    // A side-keyed serialized dictionary, filled as the engine's deserializer would.
    static void Fill(object dictionary, Type pairType, Func<eOrientation, object> value)
    {
        // One pair per side in SIDES order; Set copies the array into a new List when
        // m_KeyValuePairList is a List field.
        Array pairs = Array.CreateInstance(pairType, SIDES.Length);
        for (int i = 0; i < SIDES.Length; i++)
        {
            pairs.SetValue(New(pairType, "m_Key", SIDES[i], "m_Value", value(SIDES[i])), i);
        }
        // The dictionary object must implement ISerializationCallbackReceiver, or the cast after
        // this throws.
        Set(dictionary, "m_KeyValuePairList", pairs);
        ((ISerializationCallbackReceiver)dictionary).OnAfterDeserialize();
    }

    // A human waiting at the garage: its states and a puppet with the help clips.
    static HumanContext Human(GameObject parent)
    {
        // The clips passed here, Help and Idle, are the ones the NeedHelp state names as its start
        // and loop.
        GameObject human = MinigameBuild.Human(parent, false, "Help", 1f, "Idle", 1f);
        Add<NeedHelpState>(Go("NeedHelp", human), "m_HumanStateId", "NEED_HELP_STATE", "m_StartAnimationClipId", "Help", "m_LoopingAnimationClipId", "Idle");
        // Rescued is hidden at start.
        Add<RescuedState>(Go("Rescued", human), "m_HumanStateId", "RESCUED_STATE", "m_HideOnStart", true);
        // The context is added after both state children.
        return Add<HumanContext>(human);
    }
}
