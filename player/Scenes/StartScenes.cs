// The start screens' scenes: the static screen, the disaster map (the main menu) and the message box, with the cameras' prefabs.
using System;
using System.Collections.Generic;
using RescueBots.Scenes.DisasterMap;
using RescueBots.Scenes.DisasterMap.Payoff;
using TelraTia.BelnoTra;
using TelraTia.BelnoTra.Views.Dialogs;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Build;

public static partial class Scenes
{
    static partial void RegisterStartScenes()
    {
        // The path strings and scene names are the keys that loading code must ask for exactly;
        // each delegate builds its hierarchy when it is called, not here.
        Resources.RegisterPrefab("Prefabs/Cameras/MainCamera", () =>
        {
            GameObject go = Go("MainCamera");
            // Unity's Camera.main finds the enabled camera tagged "MainCamera", so this is the
            // camera that lookup returns.
            go.tag = "MainCamera";
            Build.Camera(go);
            Add<ChannelSwapper>(go);
            return go;
        });
        Resources.RegisterPrefab("Prefabs/Cameras/GUICamera", () =>
        {
            GameObject go = Go("GUICamera");
            // Unity renders cameras in ascending depth, so at 1 this camera draws after any camera
            // of lower depth, such as one left at the default 0, and its picture lands on top.
            Build.Camera(go).depth = 1f;
            return go;
        });
        SceneManager.RegisterScene("StaticScreen", () => Add<StaticScreenView>(Go("StaticScreen")));
        SceneManager.RegisterScene("DisasterMap", StartBuild.DisasterMap);
        SceneManager.RegisterScene("DialogPrompt", StartBuild.DialogPrompt);
    }
}

static class StartBuild
{
    /// <summary>
    /// With x starting at -2 * 300 = -600, the buttons land at -600, -300, 0, 300, 600, one step
    /// per disaster type other than NONE; five such types centre the row on 0.
    /// </summary>
    const float BUTTON_SPACING = 300f;

    public static void DisasterMap()
    {
        GameObject root = Go("DisasterMap");
        GameObject menu = Go("MainMenu", root);

        var buttons = new List<DisasterButton>();
        var effects = new List<DisasterGFXData>();
        GameObject ambiance = Go("Ambiance", menu);
        float x = -2 * BUTTON_SPACING;
        // Enum.GetValues returns the values sorted by numeric value, so the buttons and the
        // effects come in that order and buttons[i] and effects[i] always share a type.
        foreach (GameEnums.eDisasterType type in Enum.GetValues(typeof(GameEnums.eDisasterType)))
        {
            // NONE gets no button, no effect and no step of x, so it leaves no gap in the row.
            if (type != GameEnums.eDisasterType.NONE)
            {
                buttons.Add(MapButton(menu, type, x));
                // The particles object is made under the ambiance object, beside its effect rather
                // than inside it.
                effects.Add(Add<DisasterGFXData>(Go(type + "Effect", ambiance), "m_DisasterType", type, "m_DisasterParticles", new[] { Particles("Particles", ambiance) }));
                x += BUTTON_SPACING;
            }
        }

        UIPanel left = Panel("LeftSettingsPanel", menu, -860f, 440f);
        UIPanel right = Panel("RightSettingsPanel", menu, 860f, 440f);
        // The same settings button is handed to the active state and to the view, so both refer to
        // one object.
        UIButton settings = Button<DisasterMapSettingButton>("Settings", right.gameObject, 0f, 0f, "m_ActionKey", "GO_TO_INFO");
        UIPanel console = Panel("ConsolePanel", menu, 0f, -380f);

        GameObject zalvimex = Go("ZalvimexPrime", menu);
        GameObject morroco = Go("MorrocoStaticScreen", menu);
        // The Morroco screen starts inactive; only the Morroco state is given a reference to it.
        morroco.SetActive(false);

        MainMenuContext context = Add<MainMenuContext>(menu, "m_LeftSettingsPanel", left, "m_RightSettingsPanel", right,
            "m_Music", Clip("DisasterMap", 60f), "m_MapAmbiance", Add<DisasterMapGFXController>(ambiance, "m_DisasterGFX", effects.ToArray()),
            "m_SkipButton", Button<UIButton>("Skip", menu, 860f, -440f), "m_TouchBlocker", Add<TouchBlocker>(Go("TouchBlocker", menu)),
            "m_ProgressBar", ProgressBar(console.gameObject), "m_UIPanels", new[] { console }, "m_DisastersButtons", buttons.ToArray());

        // The states chain by string: each names its successor, RETURNING_USER → INTRO → PAYOFF →
        // SAFETY_TIP → MARKETING_PAYOFF → MORROCO_APPEARING → DISASTER_APPEARING → ACTIVE, and a
        // successor must match another state's id exactly, suffix and all.
        MenuState<MainMenuReturningUserState>(menu, "RETURNING_USER_STATE", "INTRO_STATE");
        MenuState<MainMenuIntroState>(menu, "INTRO_STATE", "PAYOFF_STATE");
        MenuState<MainMenuPayoffState>(menu, "PAYOFF_STATE", "SAFETY_TIP_STATE");
        MenuState<MainMenuSafetyTipState>(menu, "SAFETY_TIP_STATE", "MARKETING_PAYOFF", "m_ZalvimexPrime", zalvimex);
        MenuState<MainMenuMarketingState>(menu, "MARKETING_PAYOFF", "MORROCO_APPEARING_STATE");
        MenuState<MainMenuMorrocoState>(menu, "MORROCO_APPEARING_STATE", "DISASTER_APPEARING_STATE", "m_MorrocoStaticScreen", morroco, "m_EvilLaugh", Clip("EvilLaugh", 1f));
        MenuState<MainMenuDisasterAppearingState>(menu, "DISASTER_APPEARING_STATE", "ACTIVE_STATE", "m_DisasterMachine", Machine(menu));
        // ACTIVE_STATE and OUTRO_STATE name "NONE" as successor, so the chain does not move on
        // from them by itself.
        MenuState<MainMenuActiveState>(menu, "ACTIVE_STATE", "NONE", "m_EnableTouch", true, "m_SettingsButton", settings);
        // Touches stay on as the map closes: nothing else turns them back on in the next view.
        MenuState<MainMenuOutroState>(menu, "OUTRO_STATE", "NONE", "m_EnableTouch", true);

        // The view shares the menu's context and the settings button made above.
        Add<DisasterMapView>(root, "m_MainMenu", context, "m_SettingsButton", settings);
    }

    // The message box: title, message, and the confirm, cancel and close buttons (each with its text).
    public static void DialogPrompt()
    {
        GameObject root = Go("DialogPrompt");
        // Confirm sits at x 200 and Cancel at -200 on the default row y -200; Close is placed
        // apart at (400, 250).
        Add<DialogPromptView>(root, "m_Title", Add<BUIText>(Go("Title", root, 0f, 200f)), "m_Message", Add<BUIText>(Go("Message", root)),
            "m_ConfirmButton", DialogButton("Confirm", root, 200f), "m_CancelButton", DialogButton("Cancel", root, -200f),
            "m_CloseButton", DialogButton("Close", root, 400f, 250f), "m_Overlay", Go("Overlay", root));
    }

    /// <summary>
    /// The default y of -200 puts buttons on one row under the message; the legal prompt calls this
    /// with x 0 for a single centred confirm button.
    /// </summary>
    public static BUIButton DialogButton(string name, GameObject parent, float x, float y = -200f)
    {
        BUIButton button = Add<BUIButton>(Go(name, parent, x, y));
        Add<BUIText>(Go("Text", button.gameObject));
        return button;
    }

    static T MenuState<T>(GameObject context, string id, string next, params object[] fields) where T : MainMenuState
    {
        // Id and successor are set first, then the extra name/value pairs; with no extras the
        // params array is empty.
        T state = State<T>(context, "m_MainMenuStateId", id, "m_NextMainMenuStateId", next);
        Set(state, fields);
        return state;
    }

    // Hidden until Init; bounces in from nothing; a pulse hint, an underline, the team size and the disaster's name.
    static DisasterButton MapButton(GameObject parent, GameEnums.eDisasterType type, float x)
    {
        // The button takes the enum's name, sits at y 100, and carries its type.
        DisasterButton button = Button<DisasterButton>(type.ToString(), parent, x, 100f, "m_DisasterType", type);
        GameObject go = button.gameObject;
        Sprite("Icon", go);
        Add<DisasterMapButtonUnderline>(Go("Underline", go, 0f, -110f)).gameObject.AddComponent<MeshRenderer>();
        // The name text's key is "DISASTER_" plus the enum name, so type X reads the key
        // DISASTER_X.
        Text("Name", go, "DISASTER_" + type, 0f, -140f);
        // The counter sits at (80, 80) from the button, above and to the right, and is handed on
        // wrapped in a BoundedText.
        TextMesh count = Go("Count", go, 80f, 80f).AddComponent<TextMesh>();
        Set(button, "m_BounceIn", Bounce(go, go), "m_HintPulse", Particles("Pulse", go), "m_CounterText", Add<BoundedText>(count.gameObject, "m_TextMesh", count));
        return button;
    }

    // The bar along a path, its arrow, a boss marker on each threshold and the two payoff sequences.
    static ConsoleProgressBar ProgressBar(GameObject parent)
    {
        GameObject go = Go("ProgressBar", parent);
        GameObject template = Go("BossMarker", go);
        GameObject completed = Go("Completed", template);
        Sprite("Icon", completed);
        var dangers = new List<GameObject>();
        for (int i = 1; i <= 3; i++)
        {
            // Danger1 to Danger3 are three icons on the marker template, kept in that order.
            dangers.Add(Sprite("Danger" + i, template).gameObject);
        }
        Add<RescueBots.Utilities.Pulse>(template);
        BossMarker marker = Add<BossMarker>(template, "m_MorbotIcon", Sprite("Morbot", template).gameObject, "m_CompletedIcon", completed,
            "m_Inlay", Sprite("Inlay", template), "m_DangerIcons", dangers.ToArray());
        var thresholds = new List<Transform>();
        for (int i = 1; i <= 3; i++)
        {
            // x = -400 + 200 * i gives thresholds at -200, 0 and 200, splitting the path from -400
            // to 400 into quarters.
            thresholds.Add(Go("Threshold" + i, go, -400f + 200f * i).transform);
        }
        // The path's two points, the arrow's limits and the arrow's start all share x ±400, so the
        // arrow's range matches the bar's; the arrow rides 40 above the bar.
        ConsoleProgressBar bar = Add<ConsoleProgressBar>(go, "m_ProgressBar", BarAsset("Bar", go),
            "m_ProgressPath", Add<BezierPath>(Go("Path", go), "m_Points", new[] { new Vector3(-400f, 0f, 0f), new Vector3(400f, 0f, 0f) }),
            "m_ProgressArrow", Sprite("Arrow", go, -400f, 40f).transform, "m_MinArrowLimit", Go("ArrowMin", go, -400f, 40f).transform,
            "m_MaxArrowLimit", Go("ArrowMax", go, 400f, 40f).transform, "m_Template", marker, "m_BossThresholds", thresholds.ToArray());
        // The payoffs need the finished bar, so they are built and set only after the bar exists.
        Set(bar, "m_NormalPayoff", Payoff("NormalPayoff", go, bar), "m_BossPayoff", Payoff("BossPayoff", go, bar));
        return bar;
    }

    static ConsoleProgressBarAsset BarAsset(string name, GameObject parent)
    {
        LandanoSprite sprite = Sprite(name, parent);
        return Add<ConsoleProgressBarAsset>(sprite.gameObject, "m_Sprite", sprite);
    }

    // The four payoff states: the mission icon, the burst, the meter update and the boss marker.
    static ConsolePayoffContext Payoff(string name, GameObject parent, ConsoleProgressBar bar)
    {
        GameObject go = Go(name, parent);
        GameObject background = Go("Background", go);
        Sprite("Overlay", background);
        LandanoSprite icon = Sprite("MissionIcon", go);
        Renderer shine = Go("Shine", icon.gameObject).AddComponent<MeshRenderer>();
        // The payoff states chain MISSIONAPPEARS → PARTICLEBURST → UPDATEPROGRESS → BOSSMARKER →
        // NONE; the first two each get their own Bounce call on the same icon.
        PayoffState<ConsolePayoffMissionAppearsState>(go, "MISSIONAPPEARS_STATE", "PARTICLEBURST_STATE", "m_BouncyScale", Bounce(icon.gameObject, icon.gameObject),
            "m_Shine", Add<Shine>(shine.gameObject, "m_Renderer", shine, "m_TexturePropertyName", "_MainTex", "m_Time", 0.5f), "m_IconSprite", icon);
        // The steering target's x of -400 is the same local x as the bar path's start.
        PayoffState<ConsolePayoffParticleBurstState>(go, "PARTICLEBURST_STATE", "UPDATEPROGRESS_STATE", "m_BouncyScale", Bounce(icon.gameObject, icon.gameObject),
            "m_FadeAnchor", icon.transform, "m_Burst", Particles("Burst", go), "m_SteeringTarget", Go("SteeringTarget", go, -400f).transform);
        PayoffState<ConsolePayoffUpdateProgressState>(go, "UPDATEPROGRESS_STATE", "BOSSMARKER_STATE", "m_ProgressBarOverlay", BarAsset("BarOverlay", go),
            "m_BossBounce", Add<BouncyScale>(Go("BossBounce", go)), "m_MeterUpdateTime", 1f);
        PayoffState<ConsolePayoffBossMarkerState>(go, "BOSSMARKER_STATE", "NONE");
        // The context sits on the same object as its four states.
        return Add<ConsolePayoffContext>(go, "m_ProgressBar", bar, "m_BackgroundAnchor", background, "m_GodrayAnchor", Go("Godrays", go));
    }

    static T PayoffState<T>(GameObject context, string id, string next, params object[] fields) where T : ConsolePayoffState
    {
        T state = State<T>(context, "m_ConsolePayoffStateId", id, "m_NextConsolePayoffStateId", next);
        Set(state, fields);
        return state;
    }

    // The machine that rises from the sea, shoots its beam and sinks again.
    static DisasterMachine Machine(GameObject parent)
    {
        GameObject go = Go("DisasterMachine", parent, 0f, -200f);
        // The anchor sits 400 below the machine, the tip 200 above the anchor; that one tip
        // transform goes to both the beam and the machine.
        GameObject anchor = Go("BottomAnchor", go, 0f, -400f);
        GameObject tip = Go("Tip", anchor, 0f, 200f);
        GameObject beam = Go("Beam", anchor);
        MachineBeam machineBeam = Add<MachineBeam>(beam, "m_WavyLightning", Sprite("Wavy", beam).MeshRenderer, "m_StraightLightning", Sprite("Straight", beam).MeshRenderer,
            "m_StraightLightningGlow", Sprite("Glow", beam).MeshRenderer, "m_MachineTip", tip.transform, "m_BeamEnd", Go("BeamEnd", beam, 0f, 800f).transform,
            "m_Nuclear", Particles("Nuclear", beam));
        // The top and bottom positions are 200 above and below the machine's own origin, where its
        // start position also sits.
        return Add<DisasterMachine>(go, "m_MachineSprite", Sprite("Machine", anchor), "m_MachineBottomAnchor", anchor, "m_MachineBeam", machineBeam,
            "m_TopMachinePosition", Go("Top", go, 0f, 200f).transform, "m_BottomMachinePosition", Go("Bottom", go, 0f, -200f).transform,
            "m_MachineTip", tip.transform, "m_MachineStartPosition", Go("Start", go).transform);
    }
}
