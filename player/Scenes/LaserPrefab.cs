// The Laser minigame prefab "MORBOTS_LASER" (Bumblebee's bot form plays it only against the Morbots: GameEnums'
// hazard exceptions): Bumblebee low in the middle with his turning arm and its beam, the projectiles coming down at
// him from off-screen points above, the progression bar, on a 1920x1080 level seen whole by the main camera (world =
// screen - (960, 540)).
using System.Collections.Generic;
using RescueBots.BumblebeeLaser;
using UnityEngine;
using static Build;
using static MinigameBuild;

public static partial class Scenes
{
    static partial void RegisterLaserPrefabs()
    {
        MinigameBuild.Register(LaserPrefab.KEY, LaserPrefab.Build);
        Resources.RegisterPrefab(LaserPrefab.PROJECTILE, LaserPrefab.Projectile);
    }
}

static class LaserPrefab
{
    public const string KEY = "MORBOTS_LASER";
    public const string PROJECTILE = "Prefabs/LaserMiniGame/Projectile";

    // Where the projectiles start: above the screen, over Bumblebee.
    static readonly Vector2[] SPAWNS = { new Vector2(0, 700), new Vector2(0, 800), new Vector2(0, 900), new Vector2(0, 1000), new Vector2(0, 1100) };

    public static GameObject Build()
    {
        GameObject root = Go(KEY);
        MinigameContext context = Add<MinigameContext>(root);
        Add<LaserIntro>(Go("Intro", root));
        Add<MinigameActiveState>(Go("Active", root));

        // The body turns (front and back arm anchors); the arm turns the beam, which points along its local -y.
        GameObject bot = Go("Bumblebee", root, 0, -300);
        GameObject body = Go("Body", bot);
        Animator bodyAnimator = Animator(body, "Bumblebee_Rotation", 1f, "Bumblebee_Hit_Front", 1f, "Bumblebee_Hit_Back", 1f, "Bumblebee_Victory", 2f);
        GameObject front = Go("NULL_Arm_Front_child", body, 0, 40);
        Go("NULL_Arm_Back_child", body, 0, 40);
        GameObject arm = Go("Arm", front);
        Animator armAnimator = Animator(arm, "Bumblebee_Rotation_Arm", 1f);
        Go("Laser_ANCHOR_child", arm, 0, 30);
        GameObject laserRoot = Go("Laser", root);
        GameObject beam = Go("Beam", laserRoot, 0, -500);
        beam.transform.localScale = new Vector3(25, 1000, 1);
        beam.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
        BoxCollider beamCollider = beam.AddComponent<BoxCollider>();
        beamCollider.size = Vector3.one;
        LaserArmController armController = Add<LaserArmController>(bot, "m_Animator", armAnimator, "m_BotAnimator", bodyAnimator,
            "m_LaserRoot", laserRoot.transform, "m_LaserRenderer", beam.GetComponent<MeshRenderer>(), "m_Collider", beamCollider,
            "m_ImpactTransform", Go("Impact", laserRoot, 0, -1000).transform, "m_LaserEndPoint", Go("End", laserRoot, 0, -1000).transform,
            "m_LaserCenter", Go("Center", laserRoot, 0, -500).transform, "m_BotFlipper", Add<Flipper>(body), "m_MinAngle", 0f, "m_MaxAngle", 180f);
        Add<LaserOutro>(Go("Outro", root), "m_BotAnimator", bodyAnimator, "m_ArmController", arm, "m_EndVOs", new[] { "PAYOFF_MG_BB_01" });

        ProgressionBar progression = Bar(root, true, false);

        // Bumblebee's states, with the hand that shows how to aim while he idles.
        GameObject laserContextObject = Go("LaserContext", root);
        GameObject hint = Go("LaserHandHint", laserContextObject);
        GameObject hand = Go("Hand", hint);
        LaserHandHint handHint = Add<LaserHandHint>(hint, "m_HandTapHint", Add<HandTapHint>(hand, "m_HintObject", Go("HandObject", hand)),
            "m_HintAnimationAnchor", Go("HintAnchor", hint).transform,
            "m_InterpolationPoints", new[] { Go("Point1", hint, -400, 0).transform, Go("Point2", hint, 400, 0).transform });
        Add<BumblebeeLaserIdleState>(Go("Idle", laserContextObject), "m_BumblebeeLaserStateId", "IDLE_STATE", "m_LaserHandHint", handHint);
        Add<BumblebeeLaserMovingState>(Go("Moving", laserContextObject), "m_BumblebeeLaserStateId", "MOVING_STATE");

        // The touch area the projectiles must enter to be shot (sized to the view at start), and Bumblebee's body they hit.
        GameObject projectiles = Go("Projectiles", root);
        BoxCollider touch = Go("TouchArea", projectiles).AddComponent<BoxCollider>();
        touch.size = new Vector3(1920, 1080, 2000);
        BoxCollider bumblebeeCollider = Go("Collider", bot).AddComponent<BoxCollider>();
        bumblebeeCollider.size = new Vector3(150, 150, 150);
        var spawns = new List<Transform>();
        for (int i = 0; i < SPAWNS.Length; i++)
        {
            spawns.Add(Go("Spawn" + (i + 1), projectiles, SPAWNS[i].x, SPAWNS[i].y).transform);
        }
        ProjectileController projectileController = Add<ProjectileController>(projectiles, "m_ProgressBar", progression, "m_BumblebeeCollider", bumblebeeCollider,
            "m_TouchCollider", touch, "m_ProjectilePrefab", Resources.Load<Projectile>(PROJECTILE), "m_SpawnPoints", spawns);
        BumblebeeLaserContext laserContext = Add<BumblebeeLaserContext>(laserContextObject, "m_ProjectileController", projectileController,
            "m_ArmController", armController, "m_IntroVOPath", "TUTO_BB_LASER_01");
        Set(projectileController, "m_BumblebeeLaserContext", laserContext);

        LaserController controller = Add<LaserController>(Go("Controller", root), "m_MinigameContext", context, "m_BumblebeeContext", laserContext);
        Set(context, "m_MinigameController", controller);
        return root;
    }

    // A projectile: the body the beam's cast finds (layer "Projectile"), a flipped visual, its tap hint and the clipping
    // points that cut the beam where it hits. A blank text lists it on the console's screen.
    public static GameObject Projectile()
    {
        GameObject projectile = Go("Projectile");
        GameObject body = Go("Body", projectile);
        body.layer = LayerMask.NameToLayer("Projectile");
        body.AddComponent<BoxCollider>().size = new Vector3(60, 60, 60);
        Add<TextMesh>(body).text = "";
        Add<Flipper>(Go("Visual", projectile));
        GameObject hint = Go("Hint", projectile);
        Add<Projectile>(projectile, "m_Hint", Add<TapHint>(hint, "m_HintObject", Go("Tap", hint)), "m_DestroyedSFX", new[] { "TRBGRH_BBL_Explosion" },
            "m_Clipping1", Go("Clip1", projectile, 0, 40).transform, "m_Clipping2", Go("Clip2", projectile, 0, -40).transform);
        return projectile;
    }

    static Animator Animator(GameObject go, params object[] clips)
    {
        var list = new List<AnimationClip>();
        for (int i = 0; i < clips.Length; i += 2)
        {
            list.Add(new AnimationClip { name = (string)clips[i], length = System.Convert.ToSingle(clips[i + 1]) });
        }
        Animator animator = Add<Animator>(go);
        animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = list.ToArray() };
        return animator;
    }
}
