// The Morbots boss spray "MORBOTS_SPRAY": Heatwave walks on the left (the world scrolls past on the track), morbots fly in
// from the right on three lines, land, walk towards him and shoot; spraying a morbot to 0 stuns it and drags it away, and
// the next of the pool (the template and its copies) flies in on that line. The level is seen whole (world = screen - (960, 540)).
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using static Build;
using static MinigameBuild;

static class MorbotsSprayPrefab
{
    const string KEY = "MORBOTS_SPRAY";
    // The lines (world y); a morbot lands at x 450 and walks to x 300, where it shoots, pushed back to x 400 between shots.
    static readonly float[] LINES_Y = { -300f, -50f, 200f };

    public static void Register()
    {
        MinigameBuild.Register(KEY, Build);
    }

    static GameObject Build()
    {
        GameObject root = Go(KEY);
        MorbotSprayContext context = Add<MorbotSprayContext>(root);
        Add<MorbotSprayIntroState>(Go("Intro", root));
        Add<MorbotSprayActiveState>(Go("Active", root));
        Add<MorbotSprayOutroState>(Go("Outro", root));

        GameObject cameraObject = Go("Camera", root);
        CameraHandler(cameraObject, root);
        MotionBlur blur = Add<MotionBlur>(cameraObject);
        SpeedController speed = Add<SpeedController>(Go("Speed", root));
        TrackSliceController track = Track(root);

        GameObject heatwave = Go("Heatwave", root, -600, -100);
        Animation animation = Anim(heatwave, "Intro", 2f, "walk_cycle", 1f, "WalkCycle_Shoot", 1f, "walk_to_stun", 0.5f, "stun_cycle", 1f,
            "Stun_to_walk", 0.5f, "Payoff", 1f);
        State<HeatwaveSprayMorbotIntroState>(heatwave, "m_HeatwaveSprayStateId", "INTRO_STATE", "m_Animation", "Intro");
        State<HeatwaveSprayWalkWitoutSprayingState>(heatwave, "m_HeatwaveSprayStateId", "WALKING_WITHOUT_SPRAYING_STATE", "m_Animation", "walk_cycle");
        State<HeatwaveSprayWalkSprayingState>(heatwave, "m_HeatwaveSprayStateId", "WALKING_SPRAYING_STATE", "m_Animation", "WalkCycle_Shoot");
        State<HeatwaveSprayWalkState>(heatwave, "m_HeatwaveSprayStateId", "WALKING_STATE", "m_Animation", "walk_cycle");
        State<HeatwaveSprayStunState>(heatwave, "m_HeatwaveSprayStateId", "STUN_STATE");
        State<HeatwaveSprayMorbotPayoffState>(heatwave, "m_HeatwaveSprayStateId", "PAYOFF_STATE", "m_Animation", "Payoff");
        HeatwaveSprayContext heatwaveContext = Add<HeatwaveSprayContext>(heatwave, "m_Target", Sprite("SprayTarget", heatwave), "m_Animation", animation,
            "m_SprayParticles", new[] { Particles("Spray", heatwave) }, "m_ShowPositonAnchor", Go("ShowAnchor", root, -600, -100).transform);

        GameObject zone = Go("SprayZone", root, 300, 0);
        Add<BoxCollider2D>(zone).size = new Vector2(1200, 1000);

        GameObject linesObject = Go("Lines", root);
        var lines = new MorbotSprayLine[LINES_Y.Length];
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = Line("Line" + i, linesObject, LINES_Y[i]);
        }

        GameObject morbots = Go("Morbots", root);
        MorbotSpraySpot baseMorbot = Morbot(morbots, heatwave);

        ProgressionBar bar = Bar(root, true, true);
        GameObject hintObject = Go("Hand", root);
        hintObject.SetActive(false);
        MorbotSprayController spray = Add<MorbotSprayController>(Go("Controller", root), "m_MinigameContext", context, "m_HeatwaveContext", heatwaveContext,
            "m_SprayZone", zone.GetComponent<BoxCollider2D>(), "m_Hint", Add<TapHint>(Go("Hint", root), "m_HintObject", hintObject),
            "m_SpeedController", speed, "m_SliceController", track, "m_MotionBlur", blur, "m_Lines", lines, "m_BaseMorbot", baseMorbot, "m_ProgressionBar", bar);
        Set(context, "m_MinigameController", spray);
        return root;
    }

    // A line: off screen on the right, a flight down to the landing spot, the shooting anchor and the anchor a shot pushes back to.
    static MorbotSprayLine Line(string name, GameObject parent, float y)
    {
        GameObject line = Go(name, parent, 0, y);
        BezierPath path = Add<BezierPath>(Go("FlyPath", line), "m_Points", new[] { new Vector3(1100, 0, 0), new Vector3(800, 250, 0), new Vector3(450, 0, 0) });
        return Add<MorbotSprayLine>(line, "m_OffScreenAnchor", Go("OffScreen", line, 1100, 0).transform, "m_ShootingAnchor", Go("Shooting", line, 300, 0).transform,
            "m_FlyingPath", path, "m_StopShootingAnchor", Go("StopShooting", line, 400, 0).transform);
    }

    // The morbot template, parked out of sight (the copies too) until it spawns: its collider, hot from the start; the body with the
    // morbot's states and clips (a blank text so that the console's screen lists it while it shows), its laser, cannon and target.
    static MorbotSpraySpot Morbot(GameObject parent, GameObject heatwave)
    {
        GameObject morbot = Go("Morbot", parent, 3000, 0);
        Add<BoxCollider2D>(morbot).size = new Vector2(300, 200);
        GameObject body = Go("Body", morbot);
        Add<TextMesh>(body).text = "";
        Animation animation = Anim(body, "Fly", 0.5f, "Walk", 1f, "Charge", 0.3f, "Shoot", 0.5f, "Stun", 0.5f, "StunLoop", 1f);
        State<MorbotNotSpwandState>(body, "m_MorbotStateId", "NOT_SPAWNED");
        State<MorbotFlyState>(body, "m_MorbotStateId", "FLY_STATE", "m_StartAnimationClipId", "Fly",
            "m_FlyingSFXs", new[] { Clip("FlyStart", 0.2f), Clip("FlyLoop", 1f), Clip("FlyEnd", 0.2f) });
        State<MorbotWalkState>(body, "m_MorbotStateId", "WALKING_STATE", "m_LoopingAnimationClipId", "Walk", "m_WalkingSFX", Clip("Walk", 1f));
        State<MorbotShootingState>(body, "m_MorbotStateId", "SHOOT_STATE", "m_StartAnimationClipId", "Charge", "m_LoopingAnimationClipId", "Shoot");
        State<MorbotStunState>(body, "m_MorbotStateId", "STUN_STATE", "m_StartAnimationClipId", "Stun", "m_LoopingAnimationClipId", "StunLoop",
            "m_StunSFXs", new[] { Clip("StunStart", 0.2f), Clip("StunLoop", 1f), Clip("StunEnd", 0.2f) });
        MorbotContext morbotContext = Add<MorbotContext>(body, "m_Animation", animation);
        GameObject laser = Go("Laser", morbot);
        RaceBlastProjectile projectile = Add<RaceBlastProjectile>(laser, "m_LaserRenderer", Sprite("LaserSprite", laser).GetComponent<MeshRenderer>(),
            "m_MortarRenderer", Sprite("Mortar", laser).GetComponent<MeshRenderer>(), "m_BlastHeat", Particles("BlastHeat", laser), "m_AnimateVignette", false);
        return Add<MorbotSpraySpot>(morbot, "m_IntensityRatio", 1f, "m_Morbot", morbotContext, "m_Protectile", projectile,
            "m_Cannom", Go("Cannon", morbot, -100, 20).transform, "m_Target", Go("Target", heatwave, 0, 50).transform);
    }
}
