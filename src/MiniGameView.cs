/*
 * Loads a minigame prefab into this view, runs it, and provides a pause menu on top of it. On load
 * it destroys any earlier minigame and instantiates a new one. The key comes from the current
 * mission, or from the parameters when the view is opened from the minigame menu. On open it picks
 * music by hazard type and starts the minigame with touches off until the intro ends, then wires
 * the pause, resume and home buttons. Pausing fades in an overlay and slides pause panels in, and
 * the bottom panel's animation callback decides when buttons unlock or the minigame resumes. A
 * finished minigame sends flow to the disaster menu or the hazard map.
 */
using System.Collections;
using TelraTia.Extensions;
using UnityEngine;
using UnityEngine.SceneManagement;
#region

using System.Collections.Generic;

#endregion

#region

using static GameEnums;
using RescueBots.Progression;

#endregion

public class MiniGameView : View
{
    private const string PICK_UP_MINIGAME_MUSIC = "TRBGRH_M_MINIGAME_PICKUP";
    private const string SEARCH_MINIGAME_MUSIC = "TRBGRH_M_MINIGAME_SEARCH";
    private const string GENERIC_MINIGAME_MUSIC = "M_MINIGAME_ACTION";
    private const string MORBOTS_MINIGAME_MUSIC = "TRBGRH_M_MORBOTS_THEME";
    /// <summary>
    /// Alpha the pause overlay fades to, and the fade rate in alpha per second, so a full fade
    /// takes about 0.75 / 5 = 0.15 seconds.
    /// </summary>
    private const float OVERLAY_ALPHA = 0.75f;
    private const float FADE_SPEED = 5f;
    
    #region Inspector

    [SerializeField] protected UIButton m_PauseButton;
    [SerializeField] protected UIButton m_HomeButton;
    [SerializeField] protected UIButton m_ResumeButton;

    [SerializeField] protected UIPanel m_PausePanelBottom;
    [SerializeField] protected UIPanel m_PausePanelTop;
    [SerializeField] protected GameObject m_Overlay;
    [SerializeField] protected UIPanel m_PauseButtonPanel;
    #endregion

    #region Fields

    [SerializeField] private bool m_IsTriggeringNormalFlow = true;
    /// <summary>
    /// Set when the view is opened from the minigame menu; it makes a finished minigame return to
    /// the disaster menu instead of completing the mission hazard.
    /// </summary>
    protected bool m_IsMinigameUnitTest;

    [SerializeField] protected UIButton m_OverlayButton;
    [SerializeField] protected ResourceAssetLoader.Loader m_MiniGameLoader;
    /// <summary>
    /// Context of the currently instantiated minigame; set in OnMinigameViewLoaded and cleared by
    /// CleanPreviousMinigame, and stays null when the prefab has no MinigameContext.
    /// </summary>
    protected MinigameContext m_MinigameContext;

    /// <summary>
    /// Handle to the running overlay fade so a new fade can stop the old one; null when no fade is
    /// running.
    /// </summary>
    private StoppableCoroutine m_FadeOverlayCoroutine;

    #region Debug

    [Header("DEBUGGING")] [SerializeField] private MissionData m_Debug_MissionData;
    protected static bool m_IsDebugging = false;

    #endregion

    #endregion

    #region UNITY_METHODS

    protected override void Awake()
    {
        base.Awake();

        // Overlay hidden and home/resume locked here; they are only unlocked by
        // OnPausePanelMovedInOrOut once a pause panel has finished sliding in.
        m_Overlay.SetActive(false);
        m_HomeButton.SetEnabled(false);
        m_ResumeButton.SetEnabled(false);

        // A missing loader is only logged; execution continues.
        if (m_MiniGameLoader == null)
        {
            Debug.LogError("Cannot find Loader in Hierarchy in current game scene; Cannot load game");
        }

        // The back-button hook is cleared again in OnViewClosed.
        SingletonComponent<FlowManager>.Instance.OnBackButtonPressed = OnBackButtonPressed;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        if (m_MinigameContext != null)
        {
            // Releases the pause-button panel that OnMinigameViewLoaded registered with the
            // context.
            m_MinigameContext.UnregisterUIPanel(m_PauseButtonPanel);
        }
    }

    #endregion

    #region View

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        OnMinigameViewLoaded(parameters);
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();

        // The minigame is started before the buttons get their handlers.
        StartMinigame();
        RegisterUIButtons();
    }

    public override void CloseView(Dictionary<string, object> parameters)
    {
        
        // Looping sounds stop before the base close, and the hazard is ended only after the
        // buttons are unhooked.
        AudioManager.Instance.StopAllLoopingSFX();

        base.CloseView(parameters);

        UnregisterUIButtons();

        Singleton<MissionManager>.Instance.CurrentMission.EndCurrentHazard();
    }

    protected override void OnViewClosed()
    {
        SingletonComponent<FlowManager>.Instance.OnBackButtonPressed = null;

        base.OnViewClosed();
        ResetCamera();
        // Resumes the pause manager in case the view closes while paused.
        PauseManager.Instance.Resume();
    }

    #endregion

    #region Flow

    protected virtual void OnMinigameViewLoaded(Dictionary<string, object> parameters)
    {
        CleanPreviousMinigame();

        var minigameName = Singleton<MissionManager>.Instance.CurrentMissionInfo;

        // Example: parameters {"FROM": "MINIGAME_MENU", "MINIGAME_KEY": key} replace the mission's
        // key with key and reroute the home button to the disaster menu.
        if (parameters != null && parameters.ContainsKey("FROM") && parameters["FROM"].ToString() == "MINIGAME_MENU")
        {
            m_IsMinigameUnitTest = true;

            minigameName = (string) parameters["MINIGAME_KEY"];

            if (m_HomeButton != null)
            {
                m_HomeButton.m_ActionKey = "DISASTER_MENU";
            }
        }

        // The named asset is instantiated as a child of the loader's own transform.
        var minigame = m_MiniGameLoader.LoadAndAssignAssetAsChildren(minigameName, m_MiniGameLoader.transform, true, false,
            false);

        if (minigame != null)
        {
            m_MinigameContext = minigame.GetComponent<MinigameContext>();

            if (m_MinigameContext != null)
            {   
                m_MinigameContext.RegisterUIPanel(m_PauseButtonPanel);
                m_MinigameContext.Init();
            }
            else
            {
                Debug.LogWarning(
                    "Cannot find the minigameContext in the Minigame prefab, will not be able to handle the state changes properly");
            }
        }
        else
        {
            Debug.LogWarning(string.Concat("Cannot find the Minigame ", minigameName,
                " prefab, will not be able to handle the state changes properly"));
        }

        // The hazard is marked started even when no minigame prefab or context was found.
        Singleton<MissionManager>.Instance.CurrentMission.OnCurrentHazardStarted();
    }

    protected void CleanPreviousMinigame()
    {
        if (m_MinigameContext != null)
        {
            // Destroys the whole previous minigame object so a reload, such as
            // RestartDebugMission, never leaves two minigames side by side.
            Destroy(m_MinigameContext.gameObject);
            m_MinigameContext = null;
        }
    }

    protected void StartMinigame()
    {
        PlayHazardSpecificMusic();

        if (m_MinigameContext != null)
        {
            // Touches stay off during the intro; the context calls OnIntroCompleted to turn them
            // back on and OnMinigameFinished at the end. Without a context, only the music plays.
            SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
            m_MinigameContext.StartMinigame(OnIntroCompleted, OnMinigameFinished);
        }
    }

    protected void OnIntroCompleted()
    {
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;
    }

    protected virtual void OnMinigameFinished()
    {
        if (m_IsMinigameUnitTest)
        {
            SingletonComponent<FlowManager>.Instance.TriggerAction("DISASTER_MENU", null, null, LoadSceneMode.Additive);
        }
        else
        {
            Singleton<MissionManager>.Instance.CurrentMission.OnCurrentHazardCompleted();
            SingletonComponent<FlowManager>.Instance.TriggerAction("GO_TO_HAZARD_MAP", null, null, LoadSceneMode.Additive);
        }
    }

    #endregion

    #region Camera

    protected virtual void ResetCamera()
    {
        var mainCamera = CameraManager.Instance.MainCamera;
        // Recentres x and y on the origin but keeps z so the camera's depth is unchanged.
        mainCamera.transform.position = new Vector3(0, 0, mainCamera.transform.position.z);
    }

    #endregion

    #region Pause

    /// <summary>
    /// The pause button is locked at once so it cannot fire twice; home and resume stay locked
    /// until the top and bottom panels finish showing.
    /// </summary>
    protected virtual void OnPauseButtonFired()
    {
        Telemetry.PauseButton_Tapped(Singleton<MissionManager>.Instance.CurrentMission.CurrentHazardName);

        m_MinigameContext.Pause();
        PauseManager.Instance.Pause();
        m_PauseButton.SetEnabled(false);

        StartOverlayFade(true);
        m_MinigameContext.HidePanels(false);
        m_PausePanelBottom.Show(true, true, false);
        m_PausePanelTop.Show(true, true, false);
    }

    /// <summary>
    /// The pause manager resumes at once, but the minigame context itself resumes only when the
    /// bottom panel reports it has finished hiding.
    /// </summary>
    protected virtual void OnResumeButtonFired()
    {
        Telemetry.ContinueButton_Tapped(Singleton<MissionManager>.Instance.CurrentMission.CurrentHazardName);

        PauseManager.Instance.Resume();
        StartOverlayFade(false);
        m_PausePanelBottom.Hide(true, true, false);
        m_MinigameContext.ShowPanels();
        m_PausePanelTop.Hide(true, true, false);

        m_HomeButton.SetEnabled(false);
        m_ResumeButton.SetEnabled(false);

        // FadeOverlay subscribes this handler to the overlay tap after each fade-in, so it is
        // removed here to keep a single subscription.
        m_OverlayButton.ButtonFiredResponse -= OnResumeButtonFired;
    }

    protected virtual void OnHomeButtonFired()
    {
        Telemetry.HomeButton_Tapped(Singleton<MissionManager>.Instance.CurrentMission.CurrentHazardName);

        PauseManager.Instance.Resume();
        // Ends the minigame through its controller while the view stays on screen.
        m_MinigameContext.MinigameController.OnMinigameEnded();

        m_OverlayButton.ButtonFiredResponse -= OnResumeButtonFired;
    }

    /// <summary>
    /// Called by the bottom pause panel when its animation ends: true after hiding, false after
    /// showing.
    /// </summary>
    protected virtual void OnPausePanelMovedInOrOut(bool isHidden)
    {
        if (isHidden)
        {
            m_MinigameContext.Resume();
            m_PauseButtonPanel.Show(true, true, false);
            m_PauseButton.SetEnabled(true);
        }
        else
        {
            m_HomeButton.SetEnabled(true);
            m_ResumeButton.SetEnabled(true);
        }
    }

    #endregion
    
    #region Music

    protected virtual void PlayHazardSpecificMusic()
    {
        var music = GENERIC_MINIGAME_MUSIC;

        // A boss fight overrides the hazard type: boss gives the theme track, LIFT or LADDER gives
        // the pickup track, SEARCH gives the search track, any other type keeps the generic track.
        if ( Singleton<MissionManager>.Instance.CurrentMission.IsBossFight )
        {
            music = MORBOTS_MINIGAME_MUSIC;
        }
        else
        {
            var type = Singleton<MissionManager>.Instance.CurrentMission.CurrentHazardType;

            switch ( type )
            {
                case eHazardType.LIFT:
                case eHazardType.LADDER:
                    music = PICK_UP_MINIGAME_MUSIC;
                    break;
                case eHazardType.SEARCH:
                    music = SEARCH_MINIGAME_MUSIC;
                    break;
            }
        }
        
        AudioManager.Instance.SetMusicAsLooping(true);
        AudioManager.Instance.PlayMusic(music);
    }

    #endregion

    #region Registering UI

    private void RegisterUIButtons()
    {
        m_PauseButton.ButtonFiredResponse += OnPauseButtonFired;

        m_ResumeButton.ButtonFiredResponse += OnResumeButtonFired;
        m_HomeButton.ButtonFiredResponse += OnHomeButtonFired;
        m_PausePanelBottom.PanelAnimationComplete += OnPausePanelMovedInOrOut;
    }

    private void UnregisterUIButtons()
    {
        m_PauseButton.ButtonFiredResponse -= OnPauseButtonFired;

        m_ResumeButton.ButtonFiredResponse -= OnResumeButtonFired;
        m_HomeButton.ButtonFiredResponse -= OnHomeButtonFired;
        m_PausePanelBottom.PanelAnimationComplete -= OnPausePanelMovedInOrOut;
    }

    #endregion
    
    private void StartOverlayFade(bool fadeIn)
    {
        // Stops a fade in progress so two coroutines never write the overlay alpha at once.
        ClearFadeCoroutine();
        m_FadeOverlayCoroutine = this.StartStoppableCoroutine(FadeOverlay(fadeIn));
    }

    private void ClearFadeCoroutine()
    {
        if (m_FadeOverlayCoroutine != null)
        {
            m_FadeOverlayCoroutine.Stop();
            m_FadeOverlayCoroutine = null;
        }
    }

    /// <summary>
    /// Worked example at 60 fps fading in: alpha steps 0, 0.083, 0.167 and so on by 5 × 1/60 per
    /// frame. The loop ends once alpha leaves 0 to 0.75, so the last written value is the last one
    /// in range, which may be slightly below 0.75, or above 0 when fading out.
    /// </summary>
    private IEnumerator FadeOverlay(bool isFadingIn)
    {
        var startAlpha = isFadingIn ? 0.0f : OVERLAY_ALPHA;
        var currentAlpha = startAlpha;
        var fadeSpeed = isFadingIn ? FADE_SPEED : -FADE_SPEED;

        if (isFadingIn)
        {
            // Fade-in activates the overlay first so it is visible from alpha 0; fade-out
            // deactivates it only after the loop.
            m_Overlay.SetActive(true);
        }

        var overlayRenderer = m_Overlay.GetComponent<Renderer>();
        var overlayColor = overlayRenderer.material.color;

        while (currentAlpha >= 0.0f && currentAlpha <= OVERLAY_ALPHA)
        {
            overlayColor.a = currentAlpha;
            overlayRenderer.material.color = overlayColor;
            yield return null;
            currentAlpha += fadeSpeed * Time.deltaTime;
        }

        if (isFadingIn)
        {
            // Tapping the overlay resumes the game, but only once the fade-in has completed.
            m_OverlayButton.ButtonFiredResponse += OnResumeButtonFired;
        }
        else
        {
            m_Overlay.SetActive(false);
        }

        // Clears the handle when the fade ends on its own.
        m_FadeOverlayCoroutine = null;
    }

    /// <summary>
    /// Back pauses when pause is unlocked, otherwise resumes when resume is unlocked; while a pause
    /// panel is animating both are locked, so back is ignored.
    /// </summary>
    private void OnBackButtonPressed()
    {
        if (m_PauseButton != null && m_PauseButton.m_IsEnabled)
        {
            OnPauseButtonFired();
        }
        else if (m_ResumeButton != null && m_ResumeButton.m_IsEnabled)
        {
            OnResumeButtonFired();
        }
    }

    #region DEBUGGING
    
    private void InitializeDebugMission()
    {
        // Runs only when a MissionManager exists; it loads the inspector's debug mission and
        // initializes its hazard sequence.
        if ( !Singleton<MissionManager>.IsInstanceNull )
        {
            Singleton<MissionManager>.Instance.SetCurrentMission( m_Debug_MissionData );
            Singleton<MissionManager>.Instance.CurrentMission.InitializeMissionSequence();
        }
    }

    /// <summary>
    /// Editor context-menu action that reloads the debug mission and the minigame; passing null
    /// parameters skips the minigame-menu branch, so the key comes from the mission.
    /// </summary>
    [ContextMenu("Restart Mission")]
    private void RestartDebugMission()
    {
        InitializeDebugMission();
        OnMinigameViewLoaded( null );
    }

    #endregion
    
    
}
