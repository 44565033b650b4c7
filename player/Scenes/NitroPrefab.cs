// The Nitro minigame prefabs "<DISASTER>_NITRO": Bumblebee's car driven by taps on the boost button, the threat behind
// it, the nitro that flies in from the right, the scrolling background, the civilian of the outro, the progression bar
// and the minigame's camera (a 1920x1080 level seen whole, one world unit a pixel).
using UnityEngine;
using UnityEngine.Playables;
using TelraTia.LandanoAnimations;
using BumblebeeVehicle;
using static Build;
using static MinigameBuild;

public static partial class Scenes
{
    static partial void RegisterNitroPrefabs()
    {
        NitroPrefab.Register();
    }
}

static class NitroPrefab
{
    // The disasters where Bumblebee's vehicle form is asked (the Morbots boss has no nitro).
    static readonly string[] Keys = { "VOLCANO_NITRO", "WILDFIRE_NITRO", "EARTHQUAKE_NITRO", "AVALANCHE_NITRO" };

    public static void Register()
    {
        MinigameBuild.Register(Keys, Build);
    }

    static GameObject Build(string name)
    {
        GameObject root = Go(name);
        MinigameContext context = Add<MinigameContext>(root);
        Add<NitroIntroState>(Go("Intro", root), "m_IntroTimeline", Timeline(root, "IntroTimeline", 2f));
        Add<MinigameActiveState>(Go("Active", root));
        GameObject civilian = Go("Civilian", root, 600, -300);
        Add<TextMesh>(civilian).text = "";
        HumanBuilder builder = Add<HumanBuilder>(civilian);
        Animated(Go("Puppet", civilian), "Cheer", 1f);
        Add<NitroOutroState>(Go("Outro", root), "m_OutroTimeline", Timeline(root, "OutroTimeline", 2f), "m_TimelineRatioToPlay", 0.5f,
            "m_Civilans", new[] { New(typeof(NitroOutroState.CivilianAnimationData), "m_HumanBuilder", builder, "m_AnimationName", "Cheer", "m_AnimationDelayTime", 0.2f) });

        GameObject cameraObject = Go("Camera", root);
        CameraHandler(cameraObject, root);

        // The boost button, pressed by name; the rapid-tap hint shows over it.
        GameObject hint = Go("RapidTapHintObject", root, 700, -400);
        hint.SetActive(false);
        UIButton tap = Button<UIButton>("Tap", root, 700, -400);
        HintController hints = Add<HintController>(Go("Hints", root), "m_TapHint", Add<RapidTapHint>(Go("RapidTapHint", root), "m_HintObject", hint));
        BumblebeeVehicle.SpeedController speed = Add<BumblebeeVehicle.SpeedController>(Go("Speed", root), "m_TapButton", tap, "m_HintController", hints);

        // The nitro: a button of its own that starts off the screen's right and crosses it to the left.
        UIButton nitroButton = Button<UIButton>("Nitro", root, 1100, 100);
        GameObject nitroHint = Go("NitroHintObject", nitroButton.gameObject);
        nitroHint.SetActive(false);
        NitroCollectable nitro = Add<NitroCollectable>(nitroButton.gameObject, "m_Button", nitroButton, "m_TargetPosition", Go("NitroTarget", root, -1200, 100).transform,
            "m_SlowmoBeginPos", Go("SlowmoBegin", root).transform, "m_SlowmoEndPos", Go("SlowmoEnd", root).transform,
            "m_NitroPressedTimeline", Timeline(nitroButton.gameObject, "PressedTimeline", 0.5f), "m_TapHint", Add<TapHint>(Go("NitroHint", nitroButton.gameObject), "m_HintObject", nitroHint),
            "m_StartPositions", new[] { Go("NitroStart", root, 1100, 100).transform }, "m_CollectedSFX", Clip("NitroCollected", 0.5f));
        NitroController nitroController = Add<NitroController>(Go("NitroController", root), "m_Nitro", nitro);

        // The car follows the speed from the start tap position to the end one; the threat creeps in behind it.
        GameObject carPath = Go("CarPath", root, -600, -200);
        GameObject car = Go("Car", carPath);
        GameObject carVisual = Go("CarVisual", car);
        GameObject wheel = Go("Wheel", carVisual);
        BumblebeeCar bumblebeeCar = Add<BumblebeeCar>(car, "m_CarVisual", carVisual.transform, "m_StartPosition", Go("CarStart", carPath).transform,
            "m_EndPosition", Go("CarEnd", carPath, 300, 0).transform, "m_Timeline", Timeline(car, "CarTimeline", 1f));
        GameObject threat = Go("Threat", root, -1300, -200);
        ThreatController threatController = Add<ThreatController>(Go("ThreatController", root), "m_ThreatVisual", threat.transform,
            "m_ThreatEdgePosition", Go("Edge", threat, 200, 0).transform, "m_AnimationName", "Run", "m_StartPosition", Go("ThreatStart", root, -1300, -200).transform,
            "m_EndPosition", Go("ThreatEnd", root, -750, -200).transform, "m_CarPosition", car.transform, "m_LoopingSFX", Clip("Threat", 1f));

        ProgressionBar bar = Bar(root, true, true);

        GameObject background = Go("Background", root);
        GameObject clouds = Go("Clouds", background);
        GameObject city = Go("FarCity", background);
        LevelLayoutController layout = Add<LevelLayoutController>(background, "m_MovingObjectControllers", new MovingObjectController[] {
            Add<CloudsController>(clouds, "m_BackgroundMovingObjects", new[] { Scrolling("Cloud", clouds, 0) }),
            Add<FarCityController>(city, "m_BackgroundMovingObjects", new[] { Scrolling("City0", city, 0), Scrolling("City1", city, 0) }) });
        GameObject road = Sprite("Road", background, 0, -300).gameObject;

        GameObject speedLines = Go("SpeedLines", root);
        Animation lines = Anim(speedLines, "SpeedLines", 0.5f);
        lines.clip = lines.GetClip("SpeedLines");
        speedLines.SetActive(false);

        BumblebeeVehicleController controller = Add<BumblebeeVehicleController>(Go("Controller", root), "m_MinigameContext", context,
            "m_SpeedController", speed, "m_NitroController", nitroController, "m_Car", bumblebeeCar, "m_ThreatController", threatController,
            "m_ProgressBar", bar, "m_BackgroundController", layout,
            "m_TextureScrollers", new[] { Add<TextureScrollingComponent>(road, "m_Renderer", road.GetComponent<MeshRenderer>()) },
            "m_BumblebeeAnimator", Animated(carVisual, "NitroCollect", 0.4f, "Bump", 0.4f, "Idle", 1f), "m_NitroCollectAnimation", "NitroCollect",
            "m_BumpAnimation", "Bump", "m_IdleAnimation", "Idle", "m_SpeedLines", lines, "m_RotateUpdates", new[] { Add<RotateUpdate>(wheel) },
            "m_StartTapPosition", Go("StartTap", root, -600, -200).transform, "m_EndTapPosition", Go("EndTap", root, 300, -200).transform,
            "m_EngineLoop", Clip("Engine", 1f), "m_OnHitSFX", Clip("Hit", 0.5f));
        Set(context, "m_MinigameController", controller);
        return root;
    }

    // A director that does not play on awake, with a timeline of the given length.
    static PlayableDirector Timeline(GameObject parent, string name, float seconds)
    {
        PlayableAsset asset = ScriptableObject.CreateInstance<PlayableAsset>();
        asset.duration = seconds;
        PlayableDirector director = Add<PlayableDirector>(Go(name, parent), "m_PlayableAsset", asset);
        director.playOnAwake = false;
        return director;
    }

    // A LandanoAnimator over an Animator with the named clips (name, length, ...).
    static LandanoAnimator Animated(GameObject go, params object[] clips)
    {
        var list = new AnimationClip[clips.Length / 2];
        for (int i = 0; i < list.Length; i++)
        {
            list[i] = new AnimationClip { name = (string)clips[2 * i], length = System.Convert.ToSingle(clips[2 * i + 1]) };
        }
        Animator animator = Add<Animator>(go);
        animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = list };
        return Add<LandanoAnimator>(go, "m_Animator", animator);
    }

    // A background piece one screen wide, pivot at its middle.
    static BackgroundMovingObject Scrolling(string name, GameObject parent, float x)
    {
        GameObject piece = Go(name, parent, x, 0);
        return Add<BackgroundMovingObject>(piece, "m_BeginAnchor", Go("Begin", piece, -960, 0).transform, "m_EndAnchor", Go("End", piece, 960, 0).transform);
    }
}
