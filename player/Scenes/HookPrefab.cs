// The Hook minigame prefabs "<DISASTER>_HOOK": Blades on the left with his arm, hook and cord, the hookables on the
// right, the drop zone and the progression bar, on a 1920x1080 level seen whole by the main camera (world = screen -
// (960, 540)). The volcano's hookables are flobsters crawling on short paths, with two humans calling for help; the
// other disasters' are floating crates, released two at a time.
using System.Collections.Generic;
using UnityEngine;
using static Build;
using static MinigameBuild;

public static partial class Scenes
{
    static partial void RegisterHookPrefabs()
    {
        MinigameBuild.Register(HookPrefab.Keys, HookPrefab.Build);
    }
}

static class HookPrefab
{
    // The disasters where Blades' bot form has a minigame (GameEnums.GetHazardExceptions: all but the Morbots).
    public static readonly string[] Keys = { "VOLCANO_HOOK", "WILDFIRE_HOOK", "EARTHQUAKE_HOOK", "AVALANCHE_HOOK" };

    // Where the hookables stand; a flobster crawls 40 units either side of its point.
    static readonly Vector2[] SPOTS = { new Vector2(200, -300), new Vector2(500, 0), new Vector2(200, 300), new Vector2(700, 300) };

    public static GameObject Build(string name)
    {
        bool volcano = name == "VOLCANO_HOOK";
        GameObject root = Go(name);
        MinigameContext context = Shell<HookIntroState, HookOutroState>(root);

        GameObject blades = Go("BladeHook", root, -700, -250);
        Animation body = Anim(Go("Body", blades), "IdleToAction", 1f, "ActionCycle", 1f, "Win", 1f);
        Go("Null_Left_Arm_child", body.gameObject, 0, 150);
        Animation arm = Anim(Go("Arm", blades), "IdleToHook", 0.5f, "HookAim", 1f);
        Go("Hook_Far_child", arm.gameObject, 200, 0);
        Go("Hook_child", arm.gameObject, 150, 0);
        GameObject container = Go("HookContainer", blades);
        LandanoSprite hook = Sprite("Hook", container);
        LineRenderer cord = Add<LineRenderer>(blades);
        cord.positionCount = 2;

        GameObject dropZone = Go("DropZone", root, -850, -430);
        var spots = new List<DropZoneSpot>();
        var hookables = new List<HookableObjectContext>();
        for (int i = 0; i < SPOTS.Length; i++)
        {
            spots.Add(Add<DropZoneSpot>(Go("Spot" + (i + 1), dropZone, i * 60 - 90, 0)));
            hookables.Add(volcano ? Flobster(root, i) : Crate(root, i));
        }
        Add<DropZone>(dropZone, "m_DropZoneSpots", spots);

        ProgressionBar bar = Bar(root, false, false);

        GameObject controllerObject = Go("Controller", root);
        HookController controller = volcano ? Add<VolcanoHookController>(controllerObject, "m_HumanController", WavingHumans<VolcanoHookNeedHelpState>(root, true, 650, 820, -380)) : Add<CratesHookController>(controllerObject);
        BladeHookContext bladeHook = Add<BladeHookContext>(blades, "m_HookController", controller, "m_BodyAnimation", body, "m_ArmAnimation", arm,
            "m_HookContainer", container.transform, "m_Hook", hook, "m_LineRenderer", cord);
        Set(bladeHook, "m_ArmController", Add<HookArmController>(arm.gameObject, "m_Animation", arm, "m_AnimationName", "HookAim", "m_MinAngle", -90f,
            "m_MaxAngle", 90f, "m_HookSprite", hook, "m_BladeHookContext", bladeHook, "m_HookCordAnchor1", Go("CordAnchor1", hook.gameObject, 0, 20),
            "m_HookCordAnchor2", Go("CordAnchor2", hook.gameObject, 10, 15), "m_HookCordAnchor3", Go("CordAnchor3", hook.gameObject, 20, 0)));
        State<BladeHookIntroState>(blades, "m_BladeHookStateId", "INTRO_STATE");
        State<BladeHookIdleState>(blades, "m_BladeHookStateId", "IDLE_STATE");
        State<BladeHookThrowState>(blades, "m_BladeHookStateId", "THROW_STATE");
        State<BladeHookCatchState>(blades, "m_BladeHookStateId", "CATCH_STATE");
        State<BladeHookReelState>(blades, "m_BladeHookStateId", "REEL_STATE");
        State<BladeHookOutroState>(blades, "m_BladeHookStateId", "OUTRO_STATE");
        Set(controller, "m_MinigameContext", context, "m_BladeHookContext", bladeHook, "m_ProgressionBar", bar,
            "m_Hookables", hookables, "m_DropZone", dropZone.GetComponent<DropZone>());
        Set(context, "m_MinigameController", controller);
        return root;
    }

    // A flobster: a collider the taps aim at, a front and a back puppet, a glow hint (and the hand on the first), its four
    // states, and a path it crawls along with a look target running ahead. A blank text lists it on the console's screen.
    static HookableObjectContext Flobster(GameObject root, int index)
    {
        Vector2 spot = SPOTS[index];
        GameObject flobster = Go("Flobster" + (index + 1), root, spot.x - 40, spot.y);
        Add<CircleCollider2D>(flobster).radius = 100f;
        Add<TextMesh>(flobster).text = "";
        iTweenPath path = Add<iTweenPath>(Go("Path" + (index + 1), root), "pathName", "Flobster" + (index + 1),
            "nodes", new[] { new Vector3(spot.x - 40, spot.y, 0), new Vector3(spot.x + 40, spot.y, 0), new Vector3(spot.x - 40, spot.y, 0) });
        FlobsterContext context = Add<FlobsterContext>(flobster, "m_Collider", Add<MinigameTargettableObject>(flobster),
            "m_FrontAnimation", Anim(Go("Front", flobster), "FloatingCycle", 1f, "Hooked", 0.5f, "Captive", 1f),
            "m_BackAnimation", Anim(Go("Back", flobster), "FloatingCycle", 1f));
        Hints(context, flobster, index);
        FlobsterFollowItweenPath crawl = Add<FlobsterFollowItweenPath>(flobster, "m_Path", path, "m_FlobsterContext", context,
            "m_LookTarget", Go("LookTarget" + (index + 1), root).transform, "m_MovementSpeed", 40f);
        State<FlobsterNormalState>(flobster, "m_HookableObjectStateId", "NORMAL_STATE", "m_Behaviour", crawl);
        State<FlobsterHookedState>(flobster, "m_HookableObjectStateId", "HOOKED_STATE", "m_AnimationName", "Hooked", "m_HookingTime", 0.5f);
        State<FlobsterCaughtState>(flobster, "m_HookableObjectStateId", "CAUGHT_STATE", "m_AnimationName", "Captive");
        return context;
    }

    // A floating crate, hidden until released: its sprite floats in a clip, then shows the health crate once hooked. A
    // blank text on the sprite lists it on the console's screen while it shows.
    static HookableObjectContext Crate(GameObject root, int index)
    {
        GameObject crate = Go("Crate" + (index + 1), root, SPOTS[index].x, SPOTS[index].y);
        Add<BoxCollider2D>(crate).size = new Vector2(200, 200);
        GameObject floating = Go("Floating", crate);
        Add<TextMesh>(floating).text = "";
        Animation animation = Anim(floating, "Float", 1f);
        animation.clip = animation.GetClip("Float");
        LandanoSprite sprite = Sprite("Sprite", floating);
        FloatingCrateContext context = Add<FloatingCrateContext>(crate, "m_Collider", Add<MinigameTargettableObject>(crate),
            "m_CrateSprite", sprite, "m_FloatingAnimation", animation, "m_VFXs", new[] { Particles("Splash", crate).gameObject });
        Hints(context, crate, index);
        State<FloatingCrateNoneState>(crate, "m_HookableObjectStateId", "NONE_STATE");
        State<FloatingCrateNormalState>(crate, "m_HookableObjectStateId", "NORMAL_STATE", "m_DelayTime", 0.3f);
        State<FloatingCrateHookedState>(crate, "m_HookableObjectStateId", "HOOKED_STATE", "m_HookingTime", 0.5f);
        State<HookableObjectCaughtState>(crate, "m_HookableObjectStateId", "CAUGHT_STATE");
        return context;
    }

    static void Hints(HookableObjectContext context, GameObject hookable, int index)
    {
        GameObject glow = Go("Glow", hookable);
        glow.SetActive(false);
        Set(context, "m_Hint", Add<BaseHint>(Go("Hint", hookable), "m_HintObject", glow));
        if (index == 0)
        {
            Set(context, "m_HandTapHint", Add<HandTapHint>(Go("HandHint", hookable)));
        }
    }
}
