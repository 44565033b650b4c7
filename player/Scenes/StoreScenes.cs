// The store's scene (the packs, the buy and back buttons, the intro panels) and the parental age gate's scene (the challenge's texts and its keypad).
using System.Collections.Generic;
using ResourceAssetLoader.AssetBundleTable;
using TelraTia.AgeGates.UI;
using TelraTia.BelnoTra;
using TelraTia.Extensions;
using TelraTia.StoreFront;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Build;

public static partial class Scenes
{
    static partial void RegisterStoreScenes()
    {
        // The scene names "Store" and "AgeGate" are the keys that loading code must use.
        SceneManager.RegisterScene("Store", StoreBuild.Store);
        SceneManager.RegisterScene("AgeGate", StoreBuild.AgeGate);
    }
}

static class StoreBuild
{
    // The paid bots: a side pack each (the store gives each controller its pack and name in store order).
    static readonly GameEnums.eBotType[] SIDE_PACKS = { GameEnums.eBotType.BOULDER, GameEnums.eBotType.HEATWAVE, GameEnums.eBotType.BUMBLEBEE, GameEnums.eBotType.ZALVIMEX_PRIME };

    public static void Store()
    {
        GameObject root = Go("Store");
        UIPanel left = Panel("LeftPanel", root, -480, 0);
        UIPanel right = Panel("RightPanel", root, 480, 0);
        var bots = new List<AssetPath>();
        foreach (GameEnums.eBotType bot in SIDE_PACKS)
        {
            string key = bot.ToString().EnumToAssetName();
            // Each path is the character path followed by the bot's asset name.
            bots.Add(new AssetPath { key = key, path = MissionBuild.CHARACTER_PATH + key });
        }
        var packs = new List<TransformersPackController>();
        for (int i = 0; i < SIDE_PACKS.Length; i++)
        {
            // Packs stack down the right panel at y 300, 100, -100, -300 for i = 0..3.
            GameObject pack = Go("SidePack" + i, right.gameObject, 0, 300 - i * 200);
            // Every pack's loader is given the same list, holding all four bots' paths rather than
            // just its own.
            Add<ResourceAssetLoader.Loader>(Go("Bot", pack), "m_AssetPathList", bots);
            packs.Add(Add<TransformersSidePackController>(pack));
        }
        // The sequencer is built before the view it needs, and the view is set into it afterwards.
        var sequencer = Add<StorePanelsMovementSequencer>(Go("Sequencer", root), "m_LeftPackPanel", left, "m_LeftPackPanelTitle", Panel("LeftTitle", left.gameObject, 0, 400),
            "m_RightPackPanel", right, "m_RightPackPanelTitle", Panel("RightTitle", right.gameObject, 0, 400));
        CustomStoreView view = Add<CustomStoreView>(root, "m_BackButton", Button<UIButton>("Back", root, -850, 450), "m_ScreenButton", Button<UIButton>("Buy", left.gameObject, 0, -300),
            "m_VideoPlayer", Add<StoreVideoPlayer>(Go("Video", left.gameObject)), "m_UnloackAllPack", Add<TransformersPackController>(Go("UNLOCK_ALL", left.gameObject)),
            "m_Sequencer", sequencer, "m_LoadingAnimation", Anim(Go("Loading", root), "End", 0.5f), "m_PackList", packs);
        Set(sequencer, "m_StoreView", view);
    }

    // The multiplication (or other) challenge: its five texts, the number keys Key0..Key9, OK, reset and close.
    public static void AgeGate()
    {
        GameObject root = Go("AgeGate");
        GameObject ui = Go("UI", root);
        GameObject numbers = Go("Keypad", ui, 0, -200);
        var keys = new List<BUIButton>();
        var digits = new List<BUIText>();
        for (int i = 0; i < 10; i++)
        {
            BUIButton key = Key<AgeGateKeypadButton>("Key" + i, numbers, i.ToString(), "m_ButtonNumber", i);
            keys.Add(key);
            // digits[i] is taken from keys[i], so the two lists line up by digit.
            digits.Add(key.Text);
        }
        AgeGateKeypad keypad = Add<AgeGateKeypad>(numbers, "m_Buttons", keys, "m_ButtonDigitTexts", digits,
            "m_OKButton", Key<BUIButton>("OK", numbers, "OK"), "m_ResetInputButton", Key<BUIButton>("Reset", numbers, "X"));
        GameObject labels = Go("Labels", ui, 0, 200);
        AgeGateLabels texts = Add<AgeGateLabels>(labels, "m_ChallengePromptText", Add<BUIText>(Go("Prompt", labels)), "m_TitleText", Add<BUIText>(Go("Title", labels)),
            "m_TopTitleText", Add<BUIText>(Go("TopTitle", labels)), "m_MiddleTitleText", Add<BUIText>(Go("MiddleTitle", labels)), "m_UserInputText", Add<BUIText>(Go("Input", labels)));
        // The keypad's object is passed twice: as the keypad component and as the numbers object.
        Add<AgeGateViewUI>(ui, "m_CloseButton", Key<BUIButton>("Close", ui, "Close"), "m_Keypad", keypad, "m_Labels", texts, "m_KeypadNumbers", numbers);
        Add<TelraTia.AgeGates.AgeGateView>(root, "m_AgeGate", Add<TelraTia.AgeGates.AgeGate>(root));
    }

    // A button of the gate: its image as the graphic that the challenges tint, and its label beneath.
    static T Key<T>(string name, GameObject parent, string label, params object[] fields) where T : BUIButton
    {
        GameObject go = Go(name, parent);
        // The label is added as a child before the button component, which then gets its own image
        // as the graphic it tints.
        Add<BUIText>(Go("Text", go)).text = label;
        T button = Add<T>(go, fields);
        button.targetGraphic = Add<BUIImage>(go);
        return button;
    }
}
