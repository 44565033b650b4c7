/*
 * Drives the disaster map screen through its view lifecycle by forwarding load, open, focus and
 * close events to the MainMenuContext. Closing is deferred: StartClosingSequence waits for the
 * Cody voice queue to finish when voice-over is on, and CodyEnd then switches the menu to its
 * outro state. Only when the outro ends does OnOutroEnd run the base closing sequence. Pressing
 * settings stops Cody and clears every QueueComplete listener.
 */
using System.Collections.Generic;

using Landano.CrossPromo;

using UnityEngine;


public class DisasterMapView : View
{
    [SerializeField]
    protected MainMenuContext m_MainMenu = null;

	[SerializeField]
	protected UIButton m_SettingsButton = null;

    private DisasterMapTelemetry m_TelemetryTracker = null;

    public MainMenuContext MainMenu
    {
        get { return m_MainMenu; }
    }

    protected override void Awake()
    {
        base.Awake();

        // Setup
        NativeApp.SetListener(this);

        // Init
        m_TelemetryTracker = new DisasterMapTelemetry(this);
    }

    protected void OnApplicationPause(bool pause)
    {
        // Acts only when the app returns to the foreground, that is when pause is false.
        if (!pause)
        {
            PauseManager.Instance.Resume();
            AudioManager.Instance.ResumeAll();
        }
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        // Cody Out
        SingletonComponent<CodyController>.Instance.Stop(false);
        
        base.OnViewLoaded(parameters);

        m_MainMenu.Initialize();

        // Subscribe to button events
        m_SettingsButton.ButtonFiredResponse += OnSettingsButtonFired;

        // Hide settings button when cross promo is active in case
        if (SingletonComponent<CrossPromoDrawer>.Instance.Configuration.Enabled && !SingletonComponent<CrossPromoDrawer>.Instance.Configuration.SkipLandingPage)
        {
            m_SettingsButton.gameObject.SetActive(false);
        }
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();
        m_MainMenu.StartFlow();
    }

    public override void LoseFocus(Dictionary<string, object> parameters)
    {
        // Base
        base.LoseFocus(parameters);

        m_MainMenu.OnLosingFocus();
    }

    protected override void OnFocusGain()
    {
        // Base
        base.OnFocusGain();

        m_MainMenu.OnFocusGained();
    }

    protected override void StartClosingSequence()
    {
        // Unsubscribe from button events
        m_SettingsButton.ButtonFiredResponse -= OnSettingsButtonFired;

        // Check if a queue is running
        if (!SingletonComponent<CodyController>.Instance.IsQueueEmpty || SingletonComponent<CodyController>.Instance.IsCodyTalking)
        {
            // Only when VO is enabled
            if (AudioManager.Instance.IsVOEnabled)
            {
                // This branch is reached only while Cody still has queued or spoken lines and
                // voice-over is on. CodyEnd then waits for QueueComplete, while every other branch
                // starts the outro at once.
                SingletonComponent<CodyController>.Instance.QueueComplete += CodyEnd;
            }
            else
            {
                CodyEnd();
            }
        }
        else
        {
            CodyEnd();
        }
    }

    // MainMenuStateChange Events
    private void CodyEnd()
    {
        // Removing itself first means a later QueueComplete cannot start the outro a second time.
        SingletonComponent<CodyController>.Instance.QueueComplete -= CodyEnd;

        m_MainMenu.m_OnOutroEnd = OnOutroEnd;
        m_MainMenu.SetCurrentState(eMainMenuStateId.OUTRO_STATE);
    }

    private void OnOutroEnd()
    {
        // The outro callback is acted on only while the view is still closing, so it cannot close
        // a view that has since entered another state.
        if (m_StateId == eStateId.CLOSING)
        {
            NotifyObservers(null);
            base.StartClosingSequence();
        }
    }


    // Settings Popup
    private void OnSettingsButtonFired()
    {
        // Assigning null drops every QueueComplete listener, including a CodyEnd that is waiting
        // on a close in progress.
        SingletonComponent<CodyController>.Instance.QueueComplete = null;
        SingletonComponent<CodyController>.Instance.Stop(false);
    }
}
