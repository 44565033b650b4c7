// Zalvimex Prime's minigame prefabs. Dodge "<DISASTER>_DODGE": the hero runs in place at world (-500, 0) while obstacles
// come from the right, one after another: a low barrier to jump over, a high beam to slide under, and after three dodges
// civilians up high that a jump reaches. Smash "MORBOTS_SMASH": the vehicle drives up the screen in one of three lanes
// (x -400, 0, 400) while rocks come down the lanes, one pattern a lane, always in the vehicle's lane. The levels are seen
// whole, one world unit a pixel.
using System.Collections.Generic;
using LorreLin;
using RescueBots.ZalvimexPrimeDodge;
using TelraTia.LandanoAnimations;
using UnityEngine;
using static Build;
using static MinigameBuild;
using DodgeObstacle = RescueBots.ZalvimexPrimeDodge.Obstacle;
using SmashObstacle = LorreLin.Obstacle;

public static partial class Scenes
{
    static partial void RegisterZalvimexPrefabs()
    {
        ZalvimexPrefab.Register();
        MorbotsDodgePrefab.Register();
    }
}

static class ZalvimexPrefab
{
    // The disasters whose missions may ask the dodge (Zalvimex Prime's bot form).
    static readonly string[] DodgeKeys = { "VOLCANO_DODGE", "WILDFIRE_DODGE", "EARTHQUAKE_DODGE", "AVALANCHE_DODGE" };
    const float HERO_X = -500f;
    const int OBSTACLE_LAYER = 8;
    const string SMASH = "MORBOTS_SMASH";
    static readonly float[] LANES_X = { -400f, 0f, 400f };
    const float VEHICLE_Y = -300f;

    public static void Register()
    {
        MinigameBuild.Register(DodgeKeys, Dodge);
        MinigameBuild.Register(SMASH, Smash);
    }

    static GameObject Dodge(string name)
    {
        GameObject root = Go(name);
        MinigameContext context = Shell<DodgeIntro, DodgeOutro>(root);

        GameObject cameraObject = Go("Camera", root);
        CameraHandler(cameraObject, root);
        GameObject background = Sprite("Background", root).gameObject;
        TextureScrollingComponent scrolling = Add<TextureScrollingComponent>(background, "m_Renderer", background.GetComponent<Renderer>());
        LevelLayoutController layout = Add<LevelLayoutController>(Go("Layout", root));

        ProgressionBar progress = Bar(root, true, true);

        DodgeHero hero = Hero(root);

        GameObject obstacles = Go("Obstacles", root);
        GameObject hintObject = Go("SwipeHint", root);
        ObstacleController controller = Add<ObstacleController>(obstacles, "m_ProgressBar", progress,
            "m_ObstaclesStartPosition", Go("ObstaclesStart", root, 1100, 0).transform, "m_ObstaclesStopPosition", Go("ObstaclesStop", root, -1100, 0).transform,
            "m_PlayerCollider", hero.Collider, "m_JumpObstacles", new[] { Obstacle<DodgeObstacle>("Barrier", obstacles, 50, 100) },
            "m_SlideObstacles", new[] { Obstacle<DodgeObstacle>("Beam", obstacles, 425, 350) }, "m_Civilian", Civilian(obstacles),
            "m_SwipeHint", Add<DynamicHandPathHint>(hintObject, "m_Hand", Go("Hand", hintObject).transform),
            "m_TopSwipeHintAnchor", Go("HintTop", root, HERO_X, 300).transform, "m_BottomSwipeHintAnchor", Go("HintBottom", root, HERO_X, -300).transform);

        ZalvimexPrimeDodgeContext prime = HeroStates(hero, controller);

        DodgeController dodge = Add<DodgeController>(Go("Controller", root), "m_MinigameContext", context, "m_ZalvimexPrimeDodgeContext", prime,
            "m_ObstacleController", controller, "m_LayoutController", layout, "m_ScrollingTexture", scrolling);
        Set(context, "m_MinigameController", dodge);
        return root;
    }

    // The hero at (HERO_X, 0) and the pieces of it that its states and the controllers are given.
    internal struct DodgeHero
    {
        public GameObject Hero;
        public GameObject SlideScale;
        public BoxCollider Collider;
        public LandanoAnimator Animator;
        public TrailRenderer Trail;
    }

    // The hero (also the Morbots dodge's): its sprite, its box under the slide scale, its animator with the bot's clips, and
    // its trail, hidden.
    internal static DodgeHero Hero(GameObject root)
    {
        GameObject hero = Go("Prime", root, HERO_X, 0);
        Sprite("Sprite", hero);
        GameObject slideScale = Go("SlideScale", hero);
        // The hero's box, 100 wide and 300 high from its feet; a slide scales it to 225.
        GameObject body = Go("Body", slideScale, 0, 150);
        BoxCollider heroCollider = Add<BoxCollider>(body);
        heroCollider.size = new Vector3(100, 300, 10);
        Animator animator = Add<Animator>(hero);
        animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { AnimClip("BotRunCycle", 0.5f, true), AnimClip("BotJump", 1f),
            AnimClip("BotJumpEnd", 0.2f), AnimClip("BotSlideCycle", 0.5f, true), AnimClip("BotSlideStart", 0.2f), AnimClip("BotSlideToRun", 0.2f), AnimClip("BotSlideJump", 0.5f),
            AnimClip("BotSlideJumpStart", 0.2f), AnimClip("BotSlideJumpEnd", 0.2f), AnimClip("BotObstacle", 0.5f), AnimClip("Payoff", 2f) } };
        LandanoAnimator primeAnimator = Add<LandanoAnimator>(hero, "m_Animator", animator);
        GameObject trail = Go("Trail", hero);
        TrailRenderer trailRenderer = Add<TrailRenderer>(trail);
        trail.SetActive(false);
        return new DodgeHero { Hero = hero, SlideScale = slideScale, Collider = heroCollider, Animator = primeAnimator, Trail = trailRenderer };
    }

    // The hero's states and context (also the Morbots dodge's), the context given to the obstacle controller.
    internal static ZalvimexPrimeDodgeContext HeroStates(DodgeHero dodgeHero, Component controller)
    {
        GameObject hero = dodgeHero.Hero;
        State<ZalvimexPrimeDodgeIdleState>(hero, "m_ZalvimexPrimeDodgeState", "IDLE_STATE", "m_ObstacleController", controller);
        State<ZalvimexPrimeDodgeJumpState>(hero, "m_ZalvimexPrimeDodgeState", "JUMP_STATE", "m_PlayerTransform", hero.transform);
        State<ZalvimexPrimeDodgeSlideState>(hero, "m_ZalvimexPrimeDodgeState", "SLIDE_STATE", "m_Trail", dodgeHero.Trail);
        State<ZalvimexPrimeDodgeEndState>(hero, "m_ZalvimexPrimeDodgeState", "END_STATE");
        ZalvimexPrimeDodgeContext prime = Add<ZalvimexPrimeDodgeContext>(hero, "m_PlayerTransform", hero.transform, "m_PrimeAnimator", dodgeHero.Animator,
            "m_PrimeHitAnimationCurve", AnimationCurve.Linear(0, 0, 1, 1), "m_SlideScaleTransform", dodgeHero.SlideScale.transform);
        Set(controller, "m_ZalvimexPrimeContext", prime);
        return prime;
    }

    static AnimationClip AnimClip(string name, float length, bool loop = false)
    {
        return new AnimationClip { name = name, length = length, wrapMode = loop ? WrapMode.Loop : WrapMode.Once };
    }

    // An obstacle whose front (its left side, the way it moves) is at its position, with a box 100 wide centred at height y.
    static T Obstacle<T>(string name, GameObject parent, float y, float height, GameObject colliderParent = null) where T : DodgeObstacle
    {
        GameObject obstacle = Go(name, parent);
        GameObject box = Go("Collider", colliderParent ?? obstacle, 50, y);
        box.layer = OBSTACLE_LAYER;
        BoxCollider collider = Add<BoxCollider>(box);
        collider.size = new Vector3(100, height, 10);
        return Add<T>(obstacle, "m_Collider", collider, "m_Visuals", Sprite("Visuals", obstacle).gameObject, "m_FrontAnchor", Go("Front", obstacle).transform);
    }

    // Civilians up high (350 to 550): a jump reaches them. Their box is under the anchor, which a rescue hides.
    static Civilian Civilian(GameObject parent)
    {
        GameObject anchor = Go("People");
        Civilian civilian = Obstacle<Civilian>("Civilian", parent, 450, 200, anchor);
        anchor.transform.SetParent(civilian.transform, false);
        // The tap hint shows while the civilians come, with a blank text so that the console's screen lists it.
        GameObject hintObject = Go("TapHint", civilian.gameObject, 50, 450);
        Add<TextMesh>(hintObject).text = "";
        hintObject.SetActive(false);
        Set(civilian, "m_CivilianAnchor", anchor, "m_Hint", Add<TapHint>(Go("Hint", civilian.gameObject), "m_HintObject", hintObject));
        return civilian;
    }

    static GameObject Smash()
    {
        GameObject root = Go(SMASH);
        MinigameContext context = Shell<SmashIntroState, MinigameOutroState>(root);

        GameObject cameraObject = Go("Camera", root);
        CameraHandler(cameraObject, root);
        ProgressionBar progress = Bar(root, true, true);

        // The vehicle drives in from below the screen and out over its top.
        GameObject vehicle = Go("Vehicle", root, 0, -700);
        Sprite("Sprite", vehicle);
        GameObject box = Go("Collider", vehicle);
        BoxCollider collider = Add<BoxCollider>(box);
        collider.size = new Vector3(150, 150, 10);
        Animator animator = Add<Animator>(vehicle);
        animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { AnimClip("Idle", 0.5f, true), AnimClip("Left", 0.3f),
            AnimClip("Right", 0.3f), AnimClip("Hit", 0.5f) } };
        CharacterAnimationController animation = Add<CharacterAnimationController>(vehicle, "m_Animator", Add<LandanoAnimator>(vehicle, "m_Animator", animator),
            "m_IdleAnimation", "Idle", "m_LeftAnimation", "Left", "m_RightAnimation", "Right", "m_HitAnimation", "Hit", "m_MinMagnitudeForAnimation", 1f);
        GameObject hint = Go("MoveHint", root);
        LorreLinCharacter character = Add<LorreLinCharacter>(vehicle, "m_Collider", collider, "m_Animation", animation, "m_StunColor", Color.red,
            "m_StunAnimationCurve", AnimationCurve.Linear(0, 0, 1, 1), "m_MoveHint", Add<DynamicHandPathHint>(hint, "m_Hand", Go("Hand", hint).transform));
        LorreLinTransitionController transition = Add<LorreLinTransitionController>(Go("Transition", root), "m_CharacterAnimation", animation,
            "m_Character", vehicle, "m_Start", Go("Start", root, 0, -700).transform, "m_InGame", Go("InGame", root, 0, VEHICLE_Y).transform,
            "m_End", Go("End", root, 0, 700).transform, "m_IntroTime", 1.5f, "m_IntroCurve", AnimationCurve.Linear(0, 0, 1, 1),
            "m_OutroTime", 1.5f, "m_OutroCurve", AnimationCurve.Linear(0, 0, 1, 1));
        LorreLinTouchHandler touch = Add<LorreLinTouchHandler>(Go("Touch", root), "m_Character", character, "m_LeftBounds", Go("LeftBound", root, -600, 0).transform,
            "m_RightBounds", Go("RightBound", root, 600, 0).transform, "m_SFXController", Add<LaneChangeSFXController>(Go("LaneSFX", root),
            "m_BigLaneChangeSFX", Clip("LaneChangeBig", 0.3f), "m_SmallLaneChangeSFX", new[] { Clip("LaneChangeSmall", 0.2f) },
            "m_SmallLaneChangeThreshold", 100f, "m_LargeLaneChangeThreshold", 300f));

        GameObject warnings = Go("Warnings", root);
        WarningSystemController warning = Add<WarningSystemController>(warnings, "m_LeftWarning", LaneWarning("Left", warnings, LANES_X[0]),
            "m_CenterWarning", LaneWarning("Center", warnings, LANES_X[1]), "m_RightWarning", LaneWarning("Right", warnings, LANES_X[2]));
        // The patterns wait, hidden, at the hide point; one rock each, in its lane, on the pattern's front line.
        GameObject hide = Go("Hidden", root, 0, 2000);
        var weights = new ObstacePatternWeight[LANES_X.Length];
        for (int i = 0; i < LANES_X.Length; i++)
        {
            GameObject pattern = Go("Pattern" + i, hide);
            GameObject rock = Go("Rock", pattern, LANES_X[i], 0);
            GameObject rockBox = Go("Collider", rock);
            rockBox.layer = OBSTACLE_LAYER;
            BoxCollider rockCollider = Add<BoxCollider>(rockBox);
            rockCollider.size = new Vector3(200, 100, 10);
            GameObject explosion = Go("Explosion", rock);
            Animator explosionAnimator = Add<Animator>(explosion);
            explosionAnimator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { AnimClip("Explode", 0.5f) } };
            SmashObstacle obstacle = Add<SmashObstacle>(rock, "m_Collider", rockCollider, "m_Visual", Sprite("Visual", rock).gameObject,
                "m_ExplosionAnimator", Add<LandanoAnimator>(explosion, "m_Animator", explosionAnimator), "m_ExplosionAnimationName", "Explode", "m_UseSlowMotion", true);
            explosion.SetActive(false);
            var lanes = new List<BaseObstacle>[] { new List<BaseObstacle>(), new List<BaseObstacle>(), new List<BaseObstacle>() };
            lanes[i].Add(obstacle);
            weights[i] = (ObstacePatternWeight)New(typeof(ObstacePatternWeight), "m_ObstaclePatterns", new[] { Add<ObstaclePattern>(pattern, "m_LeftLaneObstacle", lanes[0],
                "m_CenterLaneObstacle", lanes[1], "m_RightLaneObstacle", lanes[2]) }, "m_ConfigName", "SmashMinigamePattern" + i);
            pattern.SetActive(false);
        }
        ObstacleSpawner spawner = Add<ObstacleSpawner>(Go("Spawner", root), "m_PatternWeights", weights, "m_SpawnPoint", Go("SpawnPoint", root, 0, 700).transform,
            "m_PatternMoveTarget", Go("MoveTarget", root, 0, -700).transform, "m_LeftStartPosition", Go("LeftStart", root, LANES_X[0], 700).transform,
            "m_LeftTargetPosition", Go("LeftTarget", root, LANES_X[0], -700).transform, "m_RightStartPosition", Go("RightStart", root, LANES_X[2], 700).transform,
            "m_RightTargetPosition", Go("RightTarget", root, LANES_X[2], -700).transform, "m_Warnings", warning);

        ZalvimexSmashController smash = Add<ZalvimexSmashController>(Go("Controller", root), "m_MinigameContext", context, "m_Character", character,
            "m_TransitionController", transition, "m_TouchHandler", touch, "m_Spawner", spawner, "m_ProgressBar", progress, "m_Warnings", warning,
            "m_HidePoint", hide.transform, "m_HumanController", WavingHumans<NeedHelpState>(root, false, -800, 800, -200), "m_LeftLane", Go("LeftLane", root, LANES_X[0], VEHICLE_Y).transform,
            "m_CentreLane", Go("CentreLane", root, LANES_X[1], VEHICLE_Y).transform, "m_RightLane", Go("RightLane", root, LANES_X[2], VEHICLE_Y).transform,
            "m_HitSFX", Clip("Hit", 0.3f));
        Set(context, "m_MinigameController", smash);
        return root;
    }

    // A lane's warning at the top of the screen, hidden until a rock comes.
    static Warning LaneWarning(string name, GameObject parent, float x)
    {
        GameObject sign = Go(name, parent, x, 450);
        return (Warning)New(typeof(Warning), "m_Parent", sign, "m_Sprites", new[] { Sprite("Sprite", sign) }, "m_FadeTime", 0.2f,
            "m_AnimationCurve", AnimationCurve.Linear(0, 0, 1, 1));
    }
}
