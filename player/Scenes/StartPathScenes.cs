// The start path's scenes: the intro ad, the legal popup (the view and its prompt with the links) and the ad warning's birth-year gate.
using Landano.Advertisements.Views;
using Landano.LegalRequirements.Popup;
using Landano.LegalRequirements.Popup.UI;
using TelraTia.AgeGates.Legacy.UI;
using TelraTia.BelnoTra;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Build;

public static partial class Scenes
{
    static partial void RegisterStartPathScenes()
    {
        SceneManager.RegisterScene("AdvertisementIntro", () => Add<AdvertisementIntroView>(Go("AdvertisementIntro"), "m_ActionKey", "GO_TO_LEGAL"));
        SceneManager.RegisterScene("Legal", () => Add<LegalView>(Go("Legal")));
        SceneManager.RegisterScene("LegalPrompt", StartPathBuild.LegalPrompt);
        SceneManager.RegisterScene("AdvertisementAgeGate", StartPathBuild.AdvertisementAgeGate);
    }
}

static class StartPathBuild
{
    // The message box's parts, the links' row and the link that each configured link copies (kept under an inactive holder, as a prefab asset).
    public static void LegalPrompt()
    {
        GameObject root = Go("LegalPrompt");
        GameObject links = Go("Links", root, 0f, -100f);
        GameObject prefabs = Go("Prefabs", root);
        prefabs.SetActive(false);
        GameObject link = Go("Link", prefabs);
        BUIText text = Add<BUIText>(Go("Text", link));
        Add<BUIButton>(link);
        Add<LegalLink>(link, "m_Text", text, "m_ButtonEffect", Add<OpenLinkButtonEffect>(link, "m_Text", text));
        Add<LegalPromptView>(root, "m_Title", Add<BUIText>(Go("Title", root, 0f, 200f)), "m_Message", Add<BUIText>(Go("Message", root)),
            "m_ConfirmButton", StartBuild.DialogButton("Confirm", root, 0f),
            "m_LinkParent", links.transform, "m_LinkAnchor", Go("Anchor", links).transform, "m_LinkPrefab", link.GetComponent<LegalLink>());
    }

    // The birth-year gate: the number keys Key0..Key9 and the typed year; the message box stands beside it.
    public static void AdvertisementAgeGate()
    {
        GameObject root = Go("AdvertisementAgeGate");
        GameObject gate = Go("AgeGate", root);
        var keys = new UIButton[10];
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i] = Button<UIButton>("Key" + i, gate, -675f + 150f * i, -200f, "m_UIButtonID", i);
        }
        Add<LegacyAgeGateKeypad>(gate, "m_Buttons", keys);
        Add<LegacyAgeGateLabels>(gate, "m_UserInputText", Go("Input", gate, 0f, 100f).AddComponent<TextMesh>());
        Add<AdvertisementAgeGate>(root, "m_AgeGateObject", gate, "m_MessageBox", Go("MessageBox", root));
    }
}
