// The Morbots boss's dodge "MORBOTS_DODGE": the hero runs in place at world (-500, 0) while the Morbot, hovering on the right
// at (700, 0), shoots: a high shot (y 300) to slide under, or, after lowering 250, a low one (y 50) to jump over. The outro
// slides the hero into the Morbot and knocks it down. One world unit a pixel.
using RescueBots.ZalvimexPrimeDodge;
using TelraTia.LandanoAnimations;
using UnityEngine;
using static Build;
using static MinigameBuild;

static class MorbotsDodgePrefab
{
    const string KEY = "MORBOTS_DODGE";
    const float HERO_X = -500f;
    const int OBSTACLE_LAYER = 8;

    public static void Register()
    {
        MinigameBuild.Register(KEY, Dodge);
    }

    static GameObject Dodge()
    {
        GameObject root = Go(KEY);
        MinigameContext context = Shell<DodgeIntro, MorbotDodgeOutro>(root);

        GameObject cameraObject = Go("Camera", root);
        CameraHandler(cameraObject, root);
        GameObject background = Sprite("Background", root).gameObject;
        TextureScrollingComponent scrolling = Add<TextureScrollingComponent>(background, "m_Renderer", background.GetComponent<Renderer>());
        LevelLayoutController layout = Add<LevelLayoutController>(Go("Layout", root));
        ProgressionBar progress = Bar(root, true, true);

        ZalvimexPrefab.DodgeHero hero = ZalvimexPrefab.Hero(root);

        // The Morbot: its body (the animator) lowers to the bottom anchor for a low shot; the shots leave from the anchor on it.
        GameObject morbot = Go("Morbot", root, 700, 0);
        GameObject morbotBody = Go("Body", morbot);
        Sprite("Sprite", morbotBody);
        Animator morbotAnimator = Add<Animator>(morbotBody);
        morbotAnimator.runtimeAnimatorController = Clips(("ShootCharge", 0.5f, false), ("ShootEnd", 0.3f, false), ("ShootingPosesIdle", 0.5f, true),
            ("ShootingPosesHITDOWN", 0.5f, false), ("DownCycle", 0.5f, true));
        GameObject obstacles = Go("Obstacles", root);
        GameObject shot = Go("Projectile", obstacles);
        GameObject box = Go("Collider", shot);
        box.layer = OBSTACLE_LAYER;
        BoxCollider shotCollider = Add<BoxCollider>(box);
        shotCollider.size = new Vector3(100, 100, 10);
        MorbotProjectile projectile = Add<MorbotProjectile>(shot, "m_Collider", shotCollider, "m_Visuals", Sprite("Visuals", shot).gameObject,
            "m_FrontAnchor", Go("Front", shot).transform);
        Morbot boss = Add<Morbot>(morbot, "m_Animator", Add<LandanoAnimator>(morbotBody, "m_Animator", morbotAnimator),
            "m_LerpToBottomTransform", Go("Bottom", morbot, 0, -250).transform, "m_ShootAnchor", Go("ShootAnchor", morbotBody, 0, 300).transform,
            "m_Projectile", projectile);

        GameObject hintObject = Go("SwipeHint", root);
        MorbotObstacleController controller = Add<MorbotObstacleController>(obstacles, "m_ProgressBar", progress,
            "m_ObstaclesStartPosition", Go("ObstaclesStart", root, 1100, 0).transform, "m_ObstaclesStopPosition", Go("ObstaclesStop", root, -1100, 0).transform,
            "m_PlayerCollider", hero.Collider, "m_JumpObstacles", new System.Collections.Generic.List<Obstacle>(),
            "m_SlideObstacles", new System.Collections.Generic.List<Obstacle>(), "m_Morbot", boss,
            "m_SwipeHint", Add<DynamicHandPathHint>(hintObject, "m_Hand", Go("Hand", hintObject).transform),
            "m_TopSwipeHintAnchor", Go("HintTop", root, HERO_X, 300).transform, "m_BottomSwipeHintAnchor", Go("HintBottom", root, HERO_X, -300).transform);

        ZalvimexPrimeDodgeContext prime = ZalvimexPrefab.HeroStates(hero, controller);

        // The outro: the hero runs past the Morbot, sliding into it from x 300; the Morbot is pushed off to the right.
        Set(root.transform.Find("Outro").GetComponent<MorbotDodgeOutro>(), "m_ZalvimexPrimeAnimator", hero.Animator, "m_Morbot", boss,
            "m_ZalvimexPrimeTarget", Go("PrimeTarget", root, 1400, 0).transform, "m_MorbotTarget", Go("MorbotTarget", root, 1300, -200).transform,
            "m_ZalvimexSlideTarget", Go("SlideTarget", root, 300, 0).transform);

        DodgeController dodge = Add<DodgeController>(Go("Controller", root), "m_MinigameContext", context, "m_ZalvimexPrimeDodgeContext", prime,
            "m_ObstacleController", controller, "m_LayoutController", layout, "m_ScrollingTexture", scrolling);
        Set(context, "m_MinigameController", dodge);
        return root;
    }

    static RuntimeAnimatorController Clips(params (string name, float length, bool loop)[] clips)
    {
        var result = new AnimationClip[clips.Length];
        for (int i = 0; i < clips.Length; i++)
        {
            result[i] = new AnimationClip { name = clips[i].name, length = clips[i].length, wrapMode = clips[i].loop ? WrapMode.Loop : WrapMode.Once };
        }
        return new RuntimeAnimatorController { animationClips = result };
    }
}
