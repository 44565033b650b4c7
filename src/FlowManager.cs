using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Xml.Linq;
using TelraTia.Telemetry;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves between the game's views, a scene each (the scene named by the view's node), on the
/// actions of the flow definition at Resources "Flow/Flow". The views stack: an overlay action
/// opens its view over the current one, which loses focus; an action without a view closes the
/// top view and gives focus back to the one under it; any other action closes every view and opens
/// its own. An action is looked up in the views' nodes from the top down; the flow element's own
/// actions belong to every view. Actions triggered while a transition runs are queued.
/// The views get "FROM" (the key of the view the action left) and "ACTION" with their parameters.
/// </summary>
public class FlowManager : SingletonComponent<FlowManager>
{
    private const string FLOW_PATH = "Flow/Flow";
    private const string FROM_PARAMETER = "FROM";
    private const string ACTION_PARAMETER = "ACTION";
    private const string BACK_KEY = "escape";

    private ViewNode m_GlobalNode;
    private ViewNode m_FirstNode;
    private Dictionary<string, ViewNode> m_ViewNodes = new Dictionary<string, ViewNode>();
    private List<View> m_Views = new List<View>();
    private Queue<Action> m_ActionQueue = new Queue<Action>();
    private ViewNode m_LoadingNode;
    private Dictionary<string, object> m_LoadingParameters;
    private bool m_IsIgnoringTouches;

    public View CurrentView
    {
        get { return m_Views.Count > 0 ? m_Views[m_Views.Count - 1] : null; }
    }

    public ViewNode CurrentViewNode
    {
        get { return CurrentView != null ? m_ViewNodes[CurrentView.Key] : null; }
    }

    public string LastActiveViewKey { get; private set; } = string.Empty;
    public string LastUsedActionKey { get; private set; } = string.Empty;
    public bool IsBusy { get; private set; }
    public bool IsAndroidBackButtonEnabled { get; set; } = true;
    public Action OnBackButtonPressed { get; set; }

    public bool IsIgnoringTouches
    {
        get { return IsBusy || m_IsIgnoringTouches; }
        set { m_IsIgnoringTouches = value; }
    }

    protected virtual void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;

        SecurityElement flow = ToSecurityElement(XElement.Parse(Resources.Load<TextAsset>(FLOW_PATH).text));
        m_GlobalNode = new ViewNode(flow);
        foreach (SecurityElement element in flow.GetElementsByTagName("view"))
        {
            ViewNode node = new ViewNode(element, m_GlobalNode);
            m_ViewNodes.Add(node.Key, node);
            m_FirstNode = m_FirstNode ?? node;
        }
    }

    /// <summary>
    /// The flow starts at the view already in the loaded scenes, if one is, else at the flow's
    /// first view, loaded over the first scene.
    /// </summary>
    private IEnumerator Start()
    {
        View view = FindObjectOfType<View>();
        if (CurrentView != null || IsBusy)
        {
            yield break;
        }
        IsBusy = true;
        if (view == null)
        {
            yield return LoadScene(m_FirstNode, new Dictionary<string, object>());
        }
        else
        {
            ViewNode node = null;
            foreach (ViewNode viewNode in m_ViewNodes.Values)
            {
                node = viewNode.Name == view.gameObject.scene.name ? viewNode : node;
            }
            if (node == null)
            {
                Debug.LogError("[Flow] no view of the flow is named " + view.gameObject.scene.name);
                IsBusy = false;
                yield break;
            }
            Dictionary<string, object> parameters = new Dictionary<string, object>(node.Parameters);
            LoadView(view, node, parameters);
            yield return OpenView(view, node, parameters);
        }
        Finish(null);
    }

    private void Update()
    {
        if (IsAndroidBackButtonEnabled && !IsBusy && Input.GetKeyDown(BACK_KEY))
        {
            ViewNode node = CurrentViewNode;
            if (OnBackButtonPressed != null)
            {
                OnBackButtonPressed();
            }
            else if (node != null && node.ExitsOnBack)
            {
                Application.Quit();
            }
            else if (node != null && !string.IsNullOrEmpty(node.DefaultAction))
            {
                TriggerAction(node.DefaultAction);
            }
        }
    }

    protected override void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        base.OnDestroy();
    }

    /// <summary>
    /// False when no open view has the action, or the current view refuses it. While a transition
    /// runs the action is queued: it runs once the transition ends, unless the view reached
    /// clears the queue (clearActionQueue) or does not handle queued actions. Views always load
    /// additively (see LoadScene), whatever loadSceneMode says.
    /// </summary>
    public bool TriggerAction(string actionKey, Dictionary<string, object> arguments = null, Action onFinish = null, LoadSceneMode loadSceneMode = LoadSceneMode.Additive)
    {
        if (IsBusy)
        {
            Debug.Log("[Flow] action " + actionKey + " queued");
            m_ActionQueue.Enqueue(delegate { TriggerAction(actionKey, arguments, onFinish); });
            return true;
        }

        ActionNode action = null;
        if (!string.IsNullOrEmpty(actionKey))
        {
            for (int i = m_Views.Count - 1; i >= 0 && action == null; i--)
            {
                action = m_ViewNodes[m_Views[i].Key].GetAction(actionKey);
            }
            action = action ?? m_GlobalNode.GetAction(actionKey);
        }
        string fromKey = CurrentView != null ? CurrentView.Key : string.Empty;
        if (action == null || (action.View == null ? m_Views.Count < 2 : !m_ViewNodes.ContainsKey(action.View))
            || (CurrentView != null && !CurrentView.OnTriggerAction(actionKey, arguments)))
        {
            Debug.LogWarning("[Flow] action " + actionKey + " is not available in view " + fromKey);
            return false;
        }

        LastActiveViewKey = fromKey;
        LastUsedActionKey = actionKey;
        Dictionary<string, object> parameters = arguments != null ? new Dictionary<string, object>(arguments) : new Dictionary<string, object>();
        parameters[FROM_PARAMETER] = fromKey;
        parameters[ACTION_PARAMETER] = actionKey;

        Debug.Log("[Flow] action " + actionKey + ": " + fromKey + " -> " + (action.View ?? m_Views[m_Views.Count - 2].Key));
        IsBusy = true;
        StartCoroutine(RunAction(action, parameters, onFinish));
        return true;
    }

    /// <summary>
    /// True when the scene holds a view under the top one: the overlays above it cover the screen.
    /// </summary>
    public bool IsCovered(Scene scene)
    {
        for (int i = 0; i < m_Views.Count - 1; i++)
        {
            if (m_Views[i] != null && m_Views[i].gameObject.scene == scene)
            {
                return true;
            }
        }
        return false;
    }

    public void OnViewOpenedOrFocusGained()
    {
        LogViewState();
    }

    public void OnViewClosedOrFocusLost(Dictionary<string, object> parameters)
    {
        LogViewState();
    }

    private void LogViewState()
    {
        if (CurrentView != null)
        {
            Debug.Log("[Flow] view " + CurrentView.Key + " " + CurrentView.State);
        }
    }

    private IEnumerator RunAction(ActionNode action, Dictionary<string, object> parameters, Action onFinish)
    {
        if (action.View == null)
        {
            yield return CloseView(parameters);
            View view = CurrentView;
            view.GainFocus(Merge(CurrentViewNode, parameters));
            while (view != null && view.State != View.eStateId.OPENED)
            {
                yield return null;
            }
        }
        else
        {
            if (action.IsOverlay)
            {
                View view = CurrentView;
                if (view != null)
                {
                    view.LoseFocus(parameters);
                    while (view != null && view.State != View.eStateId.FOCUS_LOST)
                    {
                        yield return null;
                    }
                }
            }
            else
            {
                while (m_Views.Count > 0)
                {
                    yield return CloseView(parameters);
                }
            }
            yield return LoadScene(m_ViewNodes[action.View], parameters);
        }
        Finish(onFinish);
    }

    /// <summary>
    /// The top view closes and its scene is unloaded.
    /// </summary>
    private IEnumerator CloseView(Dictionary<string, object> parameters)
    {
        View view = CurrentView;
        if (view != null)
        {
            view.CloseView(parameters);
            while (view != null && view.State != View.eStateId.CLOSED)
            {
                yield return null;
            }
        }
        m_Views.RemoveAt(m_Views.Count - 1);
        if (view != null)
        {
            yield return SceneManager.UnloadSceneAsync(view.gameObject.scene);
        }
    }

    /// <summary>
    /// The view's scene loads additively, so the first scene and what the boot put in it stay;
    /// OnViewLoaded runs as the scene is loaded, then the view opens.
    /// </summary>
    private IEnumerator LoadScene(ViewNode node, Dictionary<string, object> parameters)
    {
        parameters = Merge(node, parameters);
        int count = m_Views.Count;
        m_LoadingNode = node;
        m_LoadingParameters = parameters;
        yield return SceneManager.LoadSceneAsync(node.Name, LoadSceneMode.Additive);
        m_LoadingNode = null;
        if (m_Views.Count > count)
        {
            yield return OpenView(CurrentView, node, parameters);
        }
        else
        {
            Debug.LogError("[Flow] no View was loaded from scene " + node.Name);
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (m_LoadingNode == null || scene.name != m_LoadingNode.Name)
        {
            return;
        }
        ViewNode node = m_LoadingNode;
        m_LoadingNode = null;
        SceneManager.SetActiveScene(scene);
        foreach (GameObject root in scene.GetRootGameObjects())
        {
            View view = root.GetComponentInChildren<View>();
            if (view != null)
            {
                LoadView(view, node, m_LoadingParameters);
                return;
            }
        }
    }

    private void LoadView(View view, ViewNode node, Dictionary<string, object> parameters)
    {
        view.Key = node.Key;
        m_Views.Add(view);
        Debug.Log("[Flow] view " + node.Key + " loaded from scene " + node.Name);
        view.OnViewLoaded(parameters);
    }

    private IEnumerator OpenView(View view, ViewNode node, Dictionary<string, object> parameters)
    {
        while (view != null && view.IsLoading)
        {
            yield return null;
        }
        if (node.ClearActionQueue)
        {
            m_ActionQueue.Clear();
        }
        if (view != null)
        {
            view.OpenView(parameters);
        }
        while (view != null && view.State != View.eStateId.OPENED)
        {
            yield return null;
        }
    }

    private void Finish(Action onFinish)
    {
        IsBusy = false;
        if (CurrentView == null || !CurrentView.HandlesQueuedActions)
        {
            m_ActionQueue.Clear();
        }
        if (onFinish != null)
        {
            onFinish();
        }
        while (!IsBusy && m_ActionQueue.Count > 0)
        {
            m_ActionQueue.Dequeue()();
        }
    }

    /// <summary>
    /// SecurityElement.FromString gives null on this runtime, so the XML is read by XElement.
    /// </summary>
    private static SecurityElement ToSecurityElement(XElement element)
    {
        SecurityElement result = new SecurityElement(element.Name.LocalName);
        foreach (XAttribute attribute in element.Attributes())
        {
            result.AddAttribute(attribute.Name.LocalName, SecurityElement.Escape(attribute.Value));
        }
        foreach (XElement child in element.Elements())
        {
            result.AddChild(ToSecurityElement(child));
        }
        if (!element.HasElements && element.Value.Length > 0)
        {
            result.Text = SecurityElement.Escape(element.Value);
        }
        return result;
    }

    private static Dictionary<string, object> Merge(ViewNode node, Dictionary<string, object> parameters)
    {
        Dictionary<string, object> merged = new Dictionary<string, object>(node.Parameters);
        foreach (KeyValuePair<string, object> parameter in parameters)
        {
            merged[parameter.Key] = parameter.Value;
        }
        return merged;
    }
}
