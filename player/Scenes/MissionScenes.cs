// The mission loop's scenes: character selection, hazard map, transformation and the minigame shell, with the bots' prefabs.
using System;
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Build;

public static partial class Scenes
{
    /// <summary>
    /// Registers the four mission scenes by name with their builder methods, then two prefab
    /// builders for each bot type, then the lift prefab. Each registration receives a method or a
    /// lambda, so nothing is built at this point.
    /// </summary>
    static partial void RegisterMissionScenes()
    {
        SceneManager.RegisterScene("CharacterSelection", MissionBuild.CharacterSelection);
        SceneManager.RegisterScene("HazardMap", MissionBuild.HazardMap);
        SceneManager.RegisterScene("Transformation", MissionBuild.Transformation);
        SceneManager.RegisterScene("MiniGame", MissionBuild.MiniGame);
        // Walks every member of eBotType, so each bot type gets both a character prefab and a
        // transformation prefab.
        foreach (GameEnums.eBotType bot in Enum.GetValues(typeof(GameEnums.eBotType)))
        {
            // name is declared inside the loop, so each lambda below captures its own bot's asset
            // name rather than one shared variable.
            string name = bot.ToString().EnumToAssetName();
            // The path is CHARACTER_PATH plus the asset name. This is the same key and path that
            // BotPaths(CHARACTER_PATH, "") lists for the selection spots' loaders, so both must
            // keep the same folder constant.
            Resources.RegisterPrefab(MissionBuild.CHARACTER_PATH + name, () => MissionBuild.CharacterBot(name));
            // Likewise matches BotPaths(TRANSFORMATION_PATH, "") in Transformation; the "_Ramp"
            // entries listed there have no registration here.
            Resources.RegisterPrefab(MissionBuild.TRANSFORMATION_PATH + name, () => MissionBuild.TransformationBot(name));
        }
        LiftPrefab.Register();
    }
}

// The builders of the mission loop's scenes and bots.
static class MissionBuild
{
    public const string CHARACTER_PATH = "Prefabs/CharacterSelection/";
    public const string TRANSFORMATION_PATH = "Prefabs/Transformation/";
    public const string MINIGAME_PATH = "Prefabs/Minigames/";
    /// <summary>
    /// The largest team size; CharacterSelection builds one setup object for each size from 1 up to
    /// this value.
    /// </summary>
    const int MAX_TEAM = 3;
    // The final boss asks for six hazards.
    const int MAX_HAZARDS = 6;

    public static void CharacterSelection()
    {
        GameObject root = Go("CharacterSelection");
        GameObject context = Go("Context", root);
        UIPanel playPanel = Panel("PlayPanel", context, 0, -400);
        UIPanel backPanel = Panel("BackPanel", context, -850, 450);
        UIButton back = Button<UIButton>("Back", backPanel.gameObject, 0, 0);
        var panels = new List<CharacterUIPanel>();
        // Starting x for the portrait panels. The += in the loop advances it before each use, so
        // the first panel sits at -500, the next at -250, and so on, 250 apart.
        int x = -750;
        foreach (GameEnums.eBotType bot in Enum.GetValues(typeof(GameEnums.eBotType)))
        {
            CharacterUIPanel panel = Add<CharacterUIPanel>(Go("Panel" + bot.ToString().EnumToAssetName(), context, x += 250, 350), "m_BotType", bot);
            // The button gets both the bot type and its own panel, and sits at the panel's origin.
            CharacterButton button = Button<CharacterButton>(bot.ToString().EnumToAssetName(), panel.gameObject, 0, 0, "m_BotType", bot, "m_UIPanel", panel);
            Set(button, "m_CharacterPortraitSprite", Sprite("Portrait", button.gameObject), "m_GlowHint", Add<GlowHint>(button.gameObject),
                "m_LockedButton", Sprite("Lock", button.gameObject));
            panels.Add(panel);
        }
        var setups = new List<GameObject>();
        for (int count = 1; count <= MAX_TEAM; count++)
        {
            GameObject setup = Go("Setup" + count, context);
            for (int i = 0; i < count; i++)
            {
                // Centres each setup's spots on the setup. For count 3 the spots get x (0-1)*400 =
                // -400, then 0 and 400; for count 2, -200 and 200; for count 1, only 0.
                CharacterLightSpotButton spot = Button<CharacterLightSpotButton>("Spot" + (i + 1), setup, (i - (count - 1) * 0.5f) * 400, -100);
                GameObject bot = Go("Bot", spot.gameObject);
                // Every spot's bot loads the full list of character prefabs, one per bot type
                // keyed by asset name, not just a single bot.
                Add<ResourceAssetLoader.Loader>(bot, "m_AssetPathList", BotPaths(CHARACTER_PATH, ""));
                // The spot holds its bot component and a Light child; both are created under the
                // spot itself.
                Set(spot, "m_Bot", Add<CharacterSelectionBot>(bot), "m_LightSpotContainer", Go("Light", spot.gameObject));
            }
            setups.Add(setup);
        }
        // One clip array is handed to both the panel and the selection sound fields below.
        AudioClip[] sfx = { Clip("CharacterSelection", 0.1f) };
        CharacterSelectionContext selection = Add<CharacterSelectionContext>(context, "m_PlayButtonPanel", playPanel, "m_BackButtonPanel", backPanel,
            "m_BackButton", back, "m_CharacterSelectionFTUX", Add<CharacterSelectionFTUX>(Go("FTUX", context)), "m_CharacterUIPanels", panels,
            "m_SceneSetups", setups, "m_PanelSFX", sfx, "m_CharacterSelectionSFX", sfx);
        // Each of the four states gets its own id string on m_CharacterSelectionStateId; only the
        // play state also holds the play button and the icon animations.
        State<CharacterSelectionIntroState>(context, "m_CharacterSelectionStateId", "INTRO_STATE");
        State<CharacterSelectionEquipState>(context, "m_CharacterSelectionStateId", "EQUIP_STATE");
        GameObject icon = Go("TransformerIcon", playPanel.gameObject);
        // Both bounces, RotateOut and RotateIn, are built around the same TransformerIcon under
        // the play panel.
        State<CharacterSelectionPlayState>(context, "m_CharacterSelectionStateId", "PLAY_STATE", "m_PlayButton", Button<UIButton>("Play", playPanel.gameObject, 0, 0),
            "m_TransformerIcon", icon, "m_RotateOut", Bounce(Go("RotateOut", playPanel.gameObject), icon), "m_RotateIn", Bounce(Go("RotateIn", playPanel.gameObject), icon));
        State<CharacterSelectionOutroState>(context, "m_CharacterSelectionStateId", "OUTRO_STATE");
        // The view on the root holds the context, which in turn holds the panels, setups and
        // buttons built above.
        Add<CharacterSelectionView>(root, "m_Context", selection);
    }

    public static void HazardMap()
    {
        GameObject root = Go("HazardMap");
        var buttons = new List<HazardButton>();
        for (int i = 1; i <= MAX_HAZARDS; i++)
        {
            // The offset 3.5 is the midpoint of 1..6, giving x -750, -450, -150, 150, 450 and 750.
            // With a different MAX_HAZARDS this constant must move too, or the row ends up off
            // centre.
            HazardButton button = Button<HazardButton>("Hazard" + i, root, (i - 3.5f) * 300, 0);
            Set(button, "m_Sprite", Sprite("Sprite", button.gameObject), "m_PulseHint", Add<PulseHint>(button.gameObject), "m_BackAndIconContainer", Go("Icon", button.gameObject));
            // Every hazard button starts inactive; nothing in this builder turns one on.
            button.gameObject.SetActive(false);
            buttons.Add(button);
        }
        Add<HazardMapGFXController>(Go("GFX", root));
        // The view receives the buttons in order Hazard1 to Hazard6, left to right, along with the
        // payoff controller and a back button at (-850, 450).
        Add<HazardMapView>(root, "m_HazardButtons", buttons, "m_PayoffController", Add<HazardMapPayoffController>(Go("Payoff", root)),
            "m_BackButton", Button<UIButton>("Back", root, -850, 450));
    }

    public static void Transformation()
    {
        GameObject root = Go("Transformation");
        Camera camera = Camera(Go("TransformationCamera", root));
        // The slider sits at x 700. Its knob starts at local y -300, the same spot as the Min
        // anchor, and Max is at +300, so the knob has 600 units of travel.
        GameObject slider = Go("Slider", root, 700, 0);
        GameObject knob = Go("Knob", slider, 0, -300);
        CustomUISlider uiSlider = Add<CustomUISlider>(slider, "m_Slider", knob, "m_MinAnchor", Go("Min", slider, 0, -300).transform,
            "m_MaxAnchor", Go("Max", slider, 0, 300).transform, "m_Camera", camera);
        UIPanel playPanel = Panel("PlayPanel", root, 0, -400);
        Animation pulse = Anim(playPanel.gameObject, "PlayButtonPulseHint", 1f);
        var anchors = new List<BotTransformationAnchor>();
        foreach (GameEnums.eBotType bot in Enum.GetValues(typeof(GameEnums.eBotType)))
        {
            anchors.Add(Add<BotTransformationAnchor>(Go("Anchor" + bot.ToString().EnumToAssetName(), root), "m_BotType", bot));
        }
        // Transformation prefabs come first; AddRange then appends one
        // "Transformation/<name>_Ramp" entry per bot after them.
        var paths = BotPaths(TRANSFORMATION_PATH, "");
        paths.AddRange(BotPaths("Transformation/", "_Ramp"));
        Add<ResourceAssetLoader.Loader>(root, "m_AssetPathList", paths);
        LandanoSprite foreground = Sprite("Foreground", root);
        // The hint targets at root (700, 300) and (700, -300) and the mirror at (700, 0) repeat
        // the slider's Max, Min and centre positions in root space.
        Add<TransformationView>(root, "m_UISlider", uiSlider, "m_PlayButton", Button<UIButton>("Play", playPanel.gameObject, 0, 0),
            "m_PlayButtonUIPanel", playPanel, "m_BotAnchors", anchors, "m_BackButton", Button<UIButton>("Back", root, -850, 450),
            "m_Foreground", foreground.GetComponent<MeshRenderer>(), "m_UIPanels", new[] { Panel("Panel", root) },
            "m_PlayButtonPulseAnimation", pulse, "m_PathHint", Add<TelraTia.Extensions.AnimatedHandPathHint>(Go("HandHint", root)),
            "m_HintTopTarget", Go("HintTop", root, 700, 300).transform, "m_HintBottomTarget", Go("HintBottom", root, 700, -300).transform,
            "m_SliderMirroredPosition", Go("SliderMirror", root, 700, 0).transform);
    }

    public static void MiniGame()
    {
        GameObject root = Go("MiniGame");
        UIPanel pausePanel = Panel("PausePanel", root, 850, 450);
        UIPanel top = Panel("PausePanelTop", root, 0, 300);
        UIPanel bottom = Panel("PausePanelBottom", root, 0, -300);
        GameObject overlay = Cover(Sprite("Overlay", root).gameObject, -50f);
        // Both pause panels are moved 60 units along negative z after placement; their x and y
        // stay as set.
        top.transform.localPosition += Vector3.back * 60f;
        bottom.transform.localPosition += Vector3.back * 60f;
        var minigames = new List<ResourceAssetLoader.AssetBundleTable.AssetPath>();
        // One asset path per key in Scenes.MinigameKeys, with the key as given and the path
        // MINIGAME_PATH plus the key; key K gives "Prefabs/Minigames/K".
        foreach (string key in Scenes.MinigameKeys)
        {
            minigames.Add(new ResourceAssetLoader.AssetBundleTable.AssetPath { key = key, path = MINIGAME_PATH + key });
        }
        // Home is an ActionUIButton carrying the action key "GO_TO_HAZARD_MAP". The overlay itself
        // also receives a UIButton, passed as m_OverlayButton.
        Add<MiniGameView>(root, "m_PauseButton", Button<UIButton>("Pause", pausePanel.gameObject, 0, 0),
            "m_HomeButton", Button<ActionUIButton>("Home", top.gameObject, 0, 0, "m_ActionKey", "GO_TO_HAZARD_MAP"), "m_ResumeButton", Button<UIButton>("Resume", bottom.gameObject, 0, 0), "m_PausePanelBottom", bottom, "m_PausePanelTop", top,
            "m_Overlay", overlay, "m_PauseButtonPanel", pausePanel, "m_OverlayButton", Add<UIButton>(overlay),
            "m_MiniGameLoader", Add<ResourceAssetLoader.Loader>(Go("Minigame", root), "m_AssetPathList", minigames));
    }

    // A bot of character selection: plays "Start", then "Idle"; "Play" is its roll-out.
    public static GameObject CharacterBot(string name)
    {
        // The object takes the bot's asset name, the same name used at the end of its registered
        // path.
        GameObject bot = Go(name);
        Anim(bot, "Start", 0.5f, "Idle", 1f, "Play", 1f);
        return bot;
    }

    public static GameObject TransformationBot(string name)
    {
        GameObject bot = Go(name);
        // One clip, "Transform", of two frames named after the bot: "<name>_Bot" then
        // "<name>_Vehicle".
        var clip = new LandanoSpriteAnimationClip { ClipName = "Transform" };
        clip.Frames.AddRange(new[] { name + "_Bot", name + "_Vehicle" });
        var data = new LandanoSpriteAnimationData();
        data.AnimationClips.Add(clip);
        // The animated sprite is added first, holding the data, and is then handed to the
        // TransformationBot on the same object.
        Add<TransformationBot>(bot, "m_Animation", Add<LandanoAnimatedSprite>(bot, "m_AnimationData", data));
        return bot;
    }

    /// <summary>
    /// Builds one asset path per bot type in enum order: the key is the asset name plus the suffix,
    /// and the path is the folder plus the key. For folder "Transformation/" and suffix "_Ramp", a
    /// bot named N gives key "N_Ramp" and path "Transformation/N_Ramp".
    /// </summary>
    static List<ResourceAssetLoader.AssetBundleTable.AssetPath> BotPaths(string folder, string suffix)
    {
        var paths = new List<ResourceAssetLoader.AssetBundleTable.AssetPath>();
        foreach (GameEnums.eBotType bot in Enum.GetValues(typeof(GameEnums.eBotType)))
        {
            string key = bot.ToString().EnumToAssetName() + suffix;
            paths.Add(new ResourceAssetLoader.AssetBundleTable.AssetPath { key = key, path = folder + key });
        }
        return paths;
    }
}
