/*
 * Runs the in-app store screen. On load it fills the pack controllers from the store's product
 * list and starts the panel sequencer. When the sequencer calls back through
 * OnStartSequenceFinished, the view plays out the loading animation and starts looping pack
 * videos. Each finished video swaps channels, and the swap's midpoint moves m_CurrentDisplayedPack
 * to the next entry in a cycle of the unlock-all pack followed by the side-panel packs. Tapping
 * the screen buys m_CurrentScreenPack, with an age gate first when configured. After a purchase,
 * regaining focus from the dialog prompt leaves the store the same way the back button does.
 */
#region

#pragma warning disable 618

using System;
using System.Collections;
using TelraTia;
using TelraTia.Configurations;
using TelraTia.Extensions;
using TelraTia.PackDefinitionModule;
using TelraTia.StoreFront;
using TelraTia.StoreFront.Configurations;
using TelraTia.StoreFront.Views;
using TelraTia.Views;
using UnityEngine;
using Debug = TelraTia.Utils.LogErrorUtility;

#endregion

public class CustomStoreView : StoreView
{
    private const string BOT_WELCOME_PREFIX = "TEAM_";
    private const string ALL_PACKS_SUFFIX = "TEAM";
    private const string LOADING_SCREEN_END_ANIMATION = "End";

    private const string UNLOCK_ALL_PACK = "UNLOCK_ALL";

    public const int MAXIMUM_NB_TIMES_PACK_VO_PLAY = 2;
    [SerializeField] private UIButton m_BackButton;

    [SerializeField] private StoreVideoPlayer m_VideoPlayer;
    [SerializeField] private TransformersPackController m_UnloackAllPack;

    [SerializeField] private StorePanelsMovementSequencer m_Sequencer;
    [SerializeField] private UIButton m_ScreenButton;
    [SerializeField] private Animation m_LoadingAnimation;
    /// <summary>
    /// Ticked from Update and started in OnStartSequenceFinished for the length of the loading end
    /// clip; its callback hides the loading screen.
    /// </summary>
    Timer m_LoadingTimer = new Timer(0);

    /// <summary>
    /// Inspector-assigned controllers. LoadPacks moves the unlock-all controller to the end and
    /// drops side controllers that have no product left to show.
    /// </summary>
    [SerializeField] private System.Collections.Generic.List<TransformersPackController> m_PackList =
        new System.Collections.Generic.List<TransformersPackController>();

    /// <summary>
    /// Product keys for the side panels, in the order the store enumerates them. The nth side
    /// controller in m_PackList gets the nth key, and the channel cycle visits them after the
    /// unlock-all pack.
    /// </summary>
    System.Collections.Generic.List<string> m_SidePanelPacks = new System.Collections.Generic.List<string>();

    public System.Collections.Generic.List<TransformersPackController> Packs
    {
        get { return m_PackList; }
    }

    /// <summary>
    /// Key of the pack whose video is playing. It is matched against a side controller's BotType
    /// name or another controller's GameObject name.
    /// </summary>
    string m_CurrentDisplayedPack = string.Empty;

    ChannelSwapper m_ChannelSwapper;
    string m_StoreItemSelected = string.Empty;

    /// <summary>
    /// The component is fetched lazily from the main camera and re-enabled on every access, so any
    /// use of this property turns it back on.
    /// </summary>
    public ChannelSwapper ChannelSwapper
    {
        get
        {
            if (m_ChannelSwapper == null)
            {
                m_ChannelSwapper = CameraManager.Instance.MainCamera.GetComponent<ChannelSwapper>();
            }

            if (m_ChannelSwapper != null)
            {
                m_ChannelSwapper.enabled = true;
            }


            return m_ChannelSwapper;
        }
    }

    /// <summary>
    /// Set by a successful purchase and never cleared in this class; OnFocusGain reads it to leave
    /// the store once the purchase dialog closes.
    /// </summary>
    private bool m_WasAPackPurchased;

    protected override void Awake()
    {
        base.Awake();
        InAppStore.Instance.RegisterObserver(this);

        // The device back button and the on-screen back button share one handler; CloseView clears
        // the flow manager's hook again.
        FlowManager.Instance.OnBackButtonPressed = OnBackButtonPressed;
        m_BackButton.ButtonFiredResponse += OnBackButtonPressed;
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The store singleton may already be gone during teardown, so it is checked before
        // unregistering.
        if (!InAppStore.IsInstanceNull)
        {
            InAppStore.Instance.UnregisterObserver(this);
        }

        if (m_ScreenButton != null)
        {
            m_ScreenButton.ButtonFiredResponse -= OnScreenButtonPressed;
        }

        m_BackButton.ButtonFiredResponse -= OnBackButtonPressed;
    }

    private void OnEnable()
    {
        if (!InAppStore.IsInstanceNull)
        {
            // Purchase results are only handled while this view is enabled; OnDisable removes the
            // handler.
            InAppStore.Instance.m_PurchaseSucceeded += HandlePurchaseSuccessful;
        }
    }

    private void OnDisable()
    {
        if (!InAppStore.IsInstanceNull)
        {
            InAppStore.Instance.m_PurchaseSucceeded -= HandlePurchaseSuccessful;
        }
    }

    private void Update()
    {
        // The timer only fires its callback when it is ticked here.
        m_LoadingTimer.Update();
    }

    public override void OnViewLoaded(System.Collections.Generic.Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        if (m_ScreenButton != null)
        {
            // This is subscribed on each load, so any earlier subscription is removed first and
            // loading the same instance twice still attaches the handler once.
            m_ScreenButton.ButtonFiredResponse -= OnScreenButtonPressed;
            m_ScreenButton.ButtonFiredResponse += OnScreenButtonPressed;
        }

        // LoadPacks runs before the parameters are read, so an "Item" parameter overrides the
        // screen pack that LoadPacks chose.
        LoadPacks();

        m_StoreItemSelected = string.Empty;

        if (parameters.ContainsKey("Item"))
        {
            m_StoreItemSelected = m_CurrentScreenPack = parameters["Item"] as string;
        }
        else
        {
            m_StoreItemSelected = UNLOCK_ALL_PACK;
        }

        // Leaving the store later goes toward character selection or the disaster map when this is
        // set, and to settings otherwise.
        if (parameters.ContainsKey("FROM") && (string)parameters["FROM"] == "CHARACTER_SELECTION")
        {
            m_FromCharacterSelect = true;
        }

        m_VideoPlayer.SetVideoList(m_SidePanelPacks);
        m_VideoPlayer.CurrentPack = m_StoreItemSelected.EnumToAssetName();
        m_CurrentDisplayedPack = m_StoreItemSelected;

        // The saved flag makes the first-served telemetry timer end only once per save, on the
        // first store load.
        if (!SaveManager.Instance.Load("FirstIAPAlreadyServed", false))
        {
            SaveManager.Instance.Save("FirstIAPAlreadyServed", true);
            Telemetry.Timer_IAPFirstServed_End_Timer();
        }
    }

    /// <summary>
    /// Called by the panel sequencer when its reveal ends. The timer waits out the end clip's
    /// length before OnLoadingScreenHidden resumes the video and plays the pack voice-over.
    /// </summary>
    public void OnStartSequenceFinished()
    {
        m_LoadingAnimation.Play(LOADING_SCREEN_END_ANIMATION);
        AudioManager.Instance.PlaySFX("TRBGRH_Loading_PannelsOut", false);

        m_LoadingTimer.m_OnDone = OnLoadingScreenHidden;
        m_LoadingTimer.Start(m_LoadingAnimation[LOADING_SCREEN_END_ANIMATION].length);

        m_VideoPlayer.StartVideo(OnVideoFinished);
        SetCurrentPack();
    }

    public override void CloseView(System.Collections.Generic.Dictionary<string, object> parameters)
    {
        base.CloseView(parameters);
        VOController.Instance.StopVO(false);
        // Clearing the hook stops the device back button from reaching this view once it is
        // closed.
        FlowManager.Instance.OnBackButtonPressed = null;
    }

    bool m_FromCharacterSelect;

    protected override void OnFocusGain()
    {
        base.OnFocusGain();

        // The store is left only when focus returns from the dialog prompt after a purchase; other
        // focus changes keep it open.
        if (FlowManager.Instance.LastActiveViewKey == "DIALOG_PROMPT" && m_WasAPackPurchased)
        {
            StartCoroutine(ReturnToPreviousScene());
        }
    }

    string m_PackBought = string.Empty;

    private void HandlePurchaseSuccessful(string productName)
    {
        m_WasAPackPurchased = true;
        m_PackBought = productName;

        CodyController.Instance.Stop(false);

        UpdateUnlockAllPackIfPossible();


        //Play Sound
        AudioManager.Instance.PlaySFX("TRBGRH_Store_PurchaseSuccess", false);
    }

    /// <summary>
    /// Copies the unlock state from LockableItem into the store's unlock-all product and returns
    /// it. The purchase handler ignores the return value.
    /// </summary>
    bool UpdateUnlockAllPackIfPossible()
    {
        var product = InAppStore.Instance.GetUnlockableProduct(UNLOCK_ALL_PACK);

        product.IsUnlocked = TelraTia.PackDefinitionModule.LockableItem.IsPackUnlocked(UNLOCK_ALL_PACK);
        return product.IsUnlocked;
    }


    void LoadPacks()
    {
        if (m_UnloackAllPack != null)
        {
            m_CurrentScreenPack = UNLOCK_ALL_PACK;
            // Removing the unlock-all controller and adding it back places it last, so the walk
            // below meets the side controllers first.
            if (m_PackList.Contains(m_UnloackAllPack))
                m_PackList.Remove(m_UnloackAllPack);

            m_PackList.Add(m_UnloackAllPack);
        }

        foreach (var product in InAppStore.Instance.StoreProducts.Keys)
        {
            // The unlock-all product and free packs get no side panel. Every other key must parse
            // as a GameEnums.eBotType below, or Enum.Parse throws.
            if (product == UNLOCK_ALL_PACK) continue;
            var unlockableProduct = InAppStore.Instance.GetUnlockableProduct(product);
            if (unlockableProduct != null && !PackDefinition.Instance.IsPackFree(product))
            {
                m_SidePanelPacks.Add(product);
            }
        }

        int counter = 0;

        // Side controllers take product keys in order. When the keys run out, each extra
        // controller is removed and disabled, and i steps back so the element that shifted into
        // slot i is not skipped. For example, three side controllers and two products leave the
        // third one removed.
        for (int i = 0; i < m_PackList.Count; i++)
        {
            var pack = m_PackList[i];

            if (pack is TransformersSidePackController)
            {
                if (counter < m_SidePanelPacks.Count)
                {
                    (pack as TransformersSidePackController).BotType =
                        (GameEnums.eBotType)Enum.Parse(typeof(GameEnums.eBotType), m_SidePanelPacks[counter]);
                    counter++;

                    pack.LoadBot();
                }
                else
                {
                    m_PackList.RemoveAt(i);
                    i--;

                    pack.Disable();
                }
            }
            else
            {
                pack.LoadBot();
            }
        }

        m_Sequencer.StartSequence();

        // Example: one side pack plus unlock-all gives a Count of 2. m_PackList[0] is then that
        // side pack, because unlock-all was appended last, so it becomes the screen purchase and
        // the unlock-all panel is disabled.
        if (m_UnloackAllPack != null)
        {
            if (m_PackList.Count == 2)
            {
                m_CurrentScreenPack = m_PackList[0].PackName;
                m_UnloackAllPack.Disable();
            }
            else if (m_PackList.Count < 2)
            {
                m_UnloackAllPack.Disable();
            }
        }
    }

    /// <summary>
    /// The swap's midpoint callback chooses the next pack and restarts the video, so playback loops
    /// through the packs.
    /// </summary>
    private void OnVideoFinished()
    {
        ChannelSwapper.m_OnMiddleChannelSwap = OnMiddleChannelSwap;
        ChannelSwapper.SwapChannels();
    }

    /// <summary>
    /// The controller matching m_CurrentDisplayedPack is flagged current and every other controller
    /// is cleared.
    /// </summary>
    void SetCurrentPack()
    {
        foreach (var pack in m_PackList)
        {
            if (pack is TransformersSidePackController)
            {
                TransformersSidePackController side = pack as TransformersSidePackController;
                if (side.BotType.ToString() == (m_CurrentDisplayedPack))
                {
                    side.SetPackAsCurrentDisplayedPack(true);
                }
                else
                {
                    side.SetPackAsCurrentDisplayedPack(false);
                }
            }
            else
            {
                pack.SetPackAsCurrentDisplayedPack((m_CurrentDisplayedPack == pack.gameObject.name));
            }
        }
    }

    string m_CurrentScreenPack;

    /// <summary>
    /// Taps do nothing while the current screen pack is already unlocked. The age gate is skipped
    /// when the store was opened from the settings view.
    /// </summary>
    private void OnScreenButtonPressed()
    {
        if (!InAppStore.Instance.IsProductUnlocked(m_CurrentScreenPack))
        {
            if (StoreFrontConfiguration.Instance.ShouldDisplayAgeGate && !FromViewKey.Contains(m_SettingsViewKey))
            {
                StoreCallbacks.TriggerAgeGate(BuyUnlockAll);
            }
            else
            {
                BuyUnlockAll();
            }
        }
    }

    void BuyUnlockAll()
    {
        InAppStoreController.Instance.BuyPack(m_CurrentScreenPack);
    }


    void OnLoadingScreenHidden()
    {
        m_VideoPlayer.ResumeVideo();
        GetCurrentPack().PlayPackVO();
        m_LoadingAnimation.gameObject.SetActive(false);
    }

    void OnMiddleChannelSwap()
    {
        var currentPackControllers = new System.Collections.Generic.List<string>() {UNLOCK_ALL_PACK};
        currentPackControllers.AddRange(m_SidePanelPacks);
        // A key missing from the list gives IndexOf -1 and therefore index 0, and the last entry
        // wraps to the first. Example: with [UNLOCK_ALL, A, B], B is followed by UNLOCK_ALL.
        int currentIdx = currentPackControllers.IndexOf(m_CurrentDisplayedPack);
        if (currentIdx + 1 >= currentPackControllers.Count)
        {
            m_CurrentDisplayedPack = currentPackControllers[0];
        }
        else
        {
            m_CurrentDisplayedPack = currentPackControllers[currentIdx + 1];
        }


        m_VideoPlayer.CurrentPack = m_CurrentDisplayedPack.EnumToAssetName();

        SetCurrentPack();
        m_VideoPlayer.StartVideo(OnVideoFinished, false);
        GetCurrentPack().PlayPackVO();

        AudioManager.Instance.PlaySFX("TRBGRH_Haz_ChannelSwitch", false);
    }

    /// <summary>
    /// Matches by GameObject name only and returns null when no controller's name equals
    /// m_CurrentDisplayedPack.
    /// </summary>
    TransformersPackController GetCurrentPack()
    {
        foreach (var pack in m_PackList)
        {
            if (pack.gameObject.name == m_CurrentDisplayedPack)
                return pack;
        }

        return null;
    }

    /// <summary>
    /// From character selection, the disaster map opens when the current mission needs more bots
    /// than are available, and character selection opens otherwise. All other visits return to
    /// settings.
    /// </summary>
    IEnumerator ReturnToPreviousScene()
    {
        yield return new WaitForEndOfFrame();

        if (m_FromCharacterSelect)
        {
            if (MissionManager.Instance.CurrentMission.BotRequirement > RescueBots.Utilities.StoreUtilities.GetNumberOfBotsAvailable())
            {
                FlowManager.Instance.TriggerAction(GameConstants.DISASTER_MAP_KEY, null,
                    null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            }
            else
            {
                FlowManager.Instance.TriggerAction(GameConstants.CHARACTER_SELECTION_KEY, null,
                    null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            }
        }
        else
        {
            FlowManager.Instance.TriggerAction(GameConstants.SETTINGS_KEY, null, null,
                UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }
    }

    private void OnBackButtonPressed()
    {
        StartCoroutine(ReturnToPreviousScene());
    }
}
