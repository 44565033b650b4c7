/*
 * Marks a store pack as purchased, acting at most once per instance. The pack either freezes into
 * a half-transparent screenshot of its visuals or switches its button to the pressed sprite and
 * deactivates it. Any render texture from the screenshot is held in m_RT and released on destroy.
 */
using TelraTia.StoreFront;
using RescueBots.Utilities;
using RescueBots.Services;
using UnityEngine;

public class TransformersPackController : StorePackController {
    [SerializeField]
    private Transform m_VisualsRoot;
    [SerializeField]
    private GameObject m_ToHide;
    [SerializeField]
    private Renderer m_ScreenshotRenderer;

    [Space]
    [SerializeField]
    private bool m_FadeOutPack;
    [SerializeField]
    private string m_ButtonDownSpire;

    private bool m_IsPurchased;

    private readonly Color PURCHASED_PACK_COLOR = new Color(1f, 1f, 1f, 0.5f);
    private RenderTexture m_RT;

    protected override void OnDestroy() {
        base.OnDestroy();

        if (m_RT != null) {
            m_RT.Release();
            m_RT = null;
        }
    }

    public void FadeOutPack(CameraUtilityParams cameraParams) {
        // After the first call the flag is set, so repeat calls do nothing.
        if (!m_IsPurchased) {
            enabled = false;
            m_IsPurchased = true;
            m_ToHide.SetActive(false);

            if (m_FadeOutPack) {
                cameraParams.RootObject = m_VisualsRoot;
                cameraParams.TargetRenderer = m_ScreenshotRenderer;
                cameraParams.ResultMultiplier = 1f;
                // m_RT is passed by ref. Any texture left in the field is the one OnDestroy
                // releases.
                CameraUtilities.TakeScreenshot(ref m_RT, cameraParams);

                m_VisualsRoot.gameObject.SetActive(false);
                m_ScreenshotRenderer.enabled = true;
                // White with alpha 0.5 keeps the color channels at full and halves only alpha.
                m_ScreenshotRenderer.material.SetColor("_Color", PURCHASED_PACK_COLOR);
            } else {
                var btn = GetComponentInChildren<UIButton>();
                btn.SwitchSprite(m_ButtonDownSpire);
                btn.SetActive(false);
            }
        }
    }
}
