/*
 * Base class for a screen in a flow: it holds a state and passes every lifecycle step to the
 * ViewComponents found under it. Each entry point (load, open, gain focus, close, lose focus)
 * stores the parameters, sets a transitional state, notifies observers, forwards the call to each
 * component and starts the matching sequence. The base sequences tell the components to start and
 * then finish at once by calling the completion method. That method sets the settled state,
 * notifies observers again and reports to FlowManager, and subclasses can override a sequence to
 * finish later. Opening also starts a telemetry context taken from FlowManager's current view
 * node, and closing ends it.
 */
using System.Collections.Generic;
using TelraTia.Telemetry;
using UnityEngine;

public class View : SubjectObserver
{
    public enum eStateId
    {
        LOADED,

        OPENING,
        OPENED,

        CLOSING,
        CLOSED,

        FOCUS_LOSING,
        FOCUS_LOST
    }


    public string Key { get; set; }
    protected Dictionary<string, object> m_Parameters = null;
    /// <summary>
    /// Starts as CLOSED; Awake sets it again.
    /// </summary>
    protected eStateId m_StateId = eStateId.CLOSED;

    protected List<ViewComponent> m_ViewComponents = new List<ViewComponent>();

    protected TelemetryContext m_TelemetryContext;

    private string m_FromViewKey = string.Empty;
    private string m_FromActionKey = string.Empty;
    protected string FromViewKey { get { return m_FromViewKey; } }
    protected string FromActionKey { get { return m_FromActionKey; } }
    /// <summary>
    /// Changed only by StartLoading, StopLoading and Awake.
    /// </summary>
    public bool IsLoading
    {
        get; protected set;
    }

    public eStateId State
    {
        get
        {
            return m_StateId;
        }
    }

    /// <summary>
    /// True in this class; subclasses may override it.
    /// </summary>
    public virtual bool HandlesQueuedActions
    {
        get
        {
            return true;
        }
    }
    protected virtual void Awake()
    {
        m_StateId = eStateId.CLOSED;
        IsLoading = false;
        InitViewComponents();
    }

    protected override void Start()
    {
        base.Start();
    }

    public void StartLoading()
    {
        IsLoading = true;
    }

    public void StopLoading()
    {
        IsLoading = false;
    }

    public object GetParameter(string parameterKey)
    {
        if (m_Parameters != null)
        {
            // Returns null for a missing key, for a key stored with null, and when no parameters
            // have been set.
            if (m_Parameters.ContainsKey(parameterKey))
            {
                return m_Parameters[parameterKey];
            }
        }
        return null;
    }

    public virtual void OnViewLoaded(Dictionary<string, object> parameters)
    {
        m_StateId = eStateId.LOADED;
        m_Parameters = parameters;
        NotifyObservers(parameters);
        foreach (ViewComponent component in m_ViewComponents)
        {
            component.OnViewLoaded(parameters);
        }
        // Recorded after observers and components have been told, copying whatever FlowManager
        // reports at load time.
        m_FromViewKey = FlowManager.Instance.LastActiveViewKey;
        m_FromActionKey = FlowManager.Instance.LastUsedActionKey;
    }

    public virtual void OpenView(Dictionary<string, object> parameters)
    {
        m_StateId = eStateId.OPENING;
        m_Parameters = parameters;
        NotifyObservers(parameters);

        foreach (ViewComponent component in m_ViewComponents)
        {
            component.OpenView(parameters);
        }
        StartOpeningSequence();
    }

    public virtual void GainFocus(Dictionary<string, object> parameters)
    {
        // Gaining focus reuses OPENING as its transitional state and settles on OPENED, just as an
        // open does.
        m_StateId = eStateId.OPENING;
        m_Parameters = parameters;
        NotifyObservers(parameters);
        foreach (ViewComponent component in m_ViewComponents)
        {
            component.GainFocus(parameters);
        }
        StartFocusGainingSequence();
    }

    public virtual void CloseView(Dictionary<string, object> parameters)
    {
        m_StateId = eStateId.CLOSING;
        m_Parameters = parameters;
        NotifyObservers(parameters);
        foreach (ViewComponent component in m_ViewComponents)
        {
            component.CloseView(parameters);
        }
        StartClosingSequence();
    }

    public virtual void LoseFocus(Dictionary<string, object> parameters)
    {
        m_StateId = eStateId.FOCUS_LOSING;
        m_Parameters = parameters;
        NotifyObservers(parameters);
        foreach (ViewComponent component in m_ViewComponents)
        {
            component.LoseFocus(parameters);
        }
        StartFocusLosingSequence();
    }

    public virtual void HandleAction(string action, Dictionary<string, object> parameters)
    {
        foreach (ViewComponent component in m_ViewComponents)
        {
            component.HandleAction(action, parameters);
        }
    }

    public virtual bool OnTriggerAction(string action, Dictionary<string, object> parameters)
    {
        bool result = true;
        foreach (ViewComponent component in m_ViewComponents)
        {
            // The component is called before the &&, so every component sees the action even after
            // one returns false. The result is true only when all of them return true, and it is
            // true when there are no components.
            result = component.OnTriggerAction(action, parameters) && result;
        }
        return result;
    }

    /// <summary>
    /// Finishes synchronously: each component is only told to start, then OnViewOpened runs
    /// straight away.
    /// </summary>
    protected virtual void StartOpeningSequence()
    {
        foreach (ViewComponent component in m_ViewComponents)
        {
            component.StartOpeningSequence();
        }
        OnViewOpened();
    }

    protected virtual void StartFocusGainingSequence()
    {
        foreach (ViewComponent component in m_ViewComponents)
        {
            component.StartFocusGainingSequence();
        }
        OnFocusGain();
    }

    protected virtual void StartClosingSequence()
    {
        foreach (ViewComponent component in m_ViewComponents)
        {
            component.StartClosingSequence();
        }
        OnViewClosed();
    }

    protected virtual void StartFocusLosingSequence()
    {
        foreach (ViewComponent component in m_ViewComponents)
        {
            component.StartFocusLosingSequence();
        }
        OnFocusLost();
    }

    protected virtual void OnViewOpened()
    {

        m_StateId = eStateId.OPENED;
        NotifyObservers(m_Parameters);
        // Reported after the state is OPENED but before the components get OnViewOpened.
        FlowManager.Instance.OnViewOpenedOrFocusGained();
        foreach (ViewComponent component in m_ViewComponents)
        {
            component.OnViewOpened();
        }
        // The context comes from FlowManager's current node, not from this view. With no node, no
        // telemetry starts and m_TelemetryContext keeps its earlier value.
        var node = FlowManager.Instance.CurrentViewNode;
        if (node != null)
        {
            m_TelemetryContext = new TelemetryContext(node.ContextName, node.TrackTelemetry);
            if (m_TelemetryContext.TrackTelemetry)
            {
                LandanoTelemetry.StartContext(m_TelemetryContext);
                LandanoTelemetry.StartTimedEvent(m_TelemetryContext.ContextName, null, false);
            }
        }
    }

    protected virtual void OnFocusGain()
    {
        m_StateId = eStateId.OPENED;
        NotifyObservers(m_Parameters);
        FlowManager.Instance.OnViewOpenedOrFocusGained();
        foreach (ViewComponent component in m_ViewComponents)
        {
            component.OnFocusGain();
        }
    }

    protected virtual void OnViewClosed()
    {
        m_StateId = eStateId.CLOSED;
        NotifyObservers(m_Parameters);
        // Unlike the other completion methods, this one tolerates a missing FlowManager instance
        // and null components.
        if (!FlowManager.IsInstanceNull)
        {
            FlowManager.Instance.OnViewClosedOrFocusLost(m_Parameters);
        }
        foreach (ViewComponent component in m_ViewComponents)
        {
            if (component != null)
            {
                component.OnViewClosed();
            }
        }
        // Ends the timed event and context started in OnViewOpened; m_TelemetryContext is not
        // cleared here.
        if (m_TelemetryContext != null && m_TelemetryContext.TrackTelemetry)
        {
            LandanoTelemetry.EndTimedEvent(m_TelemetryContext.ContextName, null, false);
            LandanoTelemetry.EndContext();
        }
    }

    protected virtual void OnFocusLost()
    {
        m_StateId = eStateId.FOCUS_LOST;
        NotifyObservers(m_Parameters);
        FlowManager.Instance.OnViewClosedOrFocusLost(m_Parameters);
        foreach (ViewComponent component in m_ViewComponents)
        {
            component.OnFocusLost();
        }
    }

    protected void InitViewComponents()
    {
        m_ViewComponents.Clear();
        // Passing true includes inactive children, and components on this object itself are
        // returned too. Components added after Awake are not picked up unless this runs again.
        m_ViewComponents.AddRange(GetComponentsInChildren<ViewComponent>(true));
        foreach (ViewComponent component in m_ViewComponents)
        {
            // Each component gets its back-reference before any lifecycle call reaches it.
            component.CurrentView = this;
        }
    }
}
