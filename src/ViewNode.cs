/*
 * Describes one view in a flow definition, read from a SecurityElement tree or built in code. The
 * element constructor reads attributes with defaults, then adds each child parameter and action.
 * The two-argument constructor does the same and then fills gaps from a base node, merging in its
 * actions and parameters. The dictionaries keep the first entry for each key and log later
 * duplicates, and lookups return null for unknown keys.
 */
using System.Collections.Generic;
using System.Security;
using SecurityUtils = System.Security.SecurityElementExtensions;
using TelraTia.Telemetry;

public class ViewNode
{
    /// <summary>
    /// Fallback value passed to the overlayOffset number parse.
    /// </summary>
    private const float OVERLAY_OFFSET = 1f;

    public string Key { get; set; }
    public string Name { get; set; }
    public float? OverlayOffset { get; set; }
    public string DefaultAction { get; set; }
    public bool ExitsOnBack { get; set; }
    public bool TrackTelemetry { get; set; }
    public bool ClearActionQueue { get; set; } 
    public string ContextName { get; set; }
    public Dictionary<string, object> Parameters { get; private set; }
    public Dictionary<string, ActionNode> Actions { get; private set; }

    public ViewNode(SecurityElement view)
    {
        Parameters = new Dictionary<string, object>();
        Actions = new Dictionary<string, ActionNode>();

        // SecurityElement.Attribute returns null for a missing attribute, which is what the
        // inheriting constructor tests with ??.
        Key = view.Attribute("key");
        Name = view.Attribute("name");
        DefaultAction = view.Attribute("defaultAction");
        // Only the exact lowercase string "true" counts; "True" or a missing attribute gives
        // false.
        ExitsOnBack = view.Attribute("exitsOnBack") == "true";

        // ContextName is seeded from Name and TrackTelemetry is set to true before parsing, and
        // these values are passed as the fallbacks below.
        ContextName = Name;
        TrackTelemetry = true;

        OverlayOffset = SecurityUtils.TryParseNumberAttribute<float>(view, "overlayOffset", float.Parse, OVERLAY_OFFSET);

        ContextName = SecurityUtils.TryParseAttribute(view, "contextName", ContextName);
        TrackTelemetry = SecurityUtils.TryParseAttribute(view, "trackTelemetry", bool.Parse, TrackTelemetry);
        // The fallback here is the property's current value, which is false at this point.
        ClearActionQueue = SecurityUtils.TryParseAttribute( view, "clearActionQueue", bool.Parse, ClearActionQueue);

        var parameterElements = SecurityUtils.GetElementsByTagName(view, "parameter");
        if (parameterElements != null)
        {
            foreach (SecurityElement parameterElement in parameterElements)
            {
                // Parameters are added in element order, so a repeated key keeps its first value.
                AddParameter(parameterElement.Attribute("key"), SecurityUtils.ParameterValue(parameterElement));
            }
        }

        var actionElements = SecurityUtils.GetElementsByTagName(view, "action");
        if (actionElements != null)
        {
            foreach (SecurityElement actionElement in actionElements)
            {
                AddAction(new ActionNode(actionElement));
            }
        }
    }

    public ViewNode(SecurityElement viewNode, ViewNode baseView) : this(viewNode)
    {
        // Runs after the chained constructor, so only values still null take the base's. This
        // element's own actions and parameters were added first and win on key clashes.
        Key = Key ?? baseView.Key;
        Name = Name ?? baseView.Name;
        DefaultAction = DefaultAction ?? baseView.DefaultAction;
        // An empty or missing attribute inherits the base flag; otherwise the same exact "true"
        // test applies.
        ExitsOnBack = string.IsNullOrEmpty(viewNode.Attribute("exitsOnBack")) ? baseView.ExitsOnBack : viewNode.Attribute("exitsOnBack") == "true";
        ContextName = ContextName ?? baseView.ContextName;

        // OverlayOffset, TrackTelemetry and ClearActionQueue are not taken from baseView and keep
        // what the chained constructor parsed. Base actions are added as the same ActionNode
        // objects.
        foreach (ActionNode action in baseView.Actions.Values)
        {
            AddAction(action);
        }

        foreach (var parameter in baseView.Parameters)
        {
            AddParameter(parameter.Key, parameter.Value);
        }
    }

    /// <summary>
    /// Builds a node without markup: DefaultAction stays null and ClearActionQueue false, and
    /// TrackTelemetry defaults to false, unlike the element constructor's true.
    /// </summary>
    public ViewNode(string key, string name, float? overlayOffset, bool exitOnBack = false, string contextName = "", bool trackTelemetry = false)
    {
        Key = key;
        Name = name;
        OverlayOffset = overlayOffset;
        ExitsOnBack = exitOnBack;
        ContextName = contextName;
        TrackTelemetry = trackTelemetry;

        Parameters = new Dictionary<string, object>();
        Actions = new Dictionary<string, ActionNode>();
    }

    public void AddAction(ActionNode action)
    {
        // A key already present is left as it is, and the new action is discarded with a log line.
        if (!Actions.ContainsKey(action.Key))
        {
            Actions.Add(action.Key, action);
        }
        else
        {
            UnityEngine.Debug.Log("An action with the key " + action.Key + " already exists in the view " + Key);
        }
    }

    public ActionNode GetAction(string actionKey)
    {
        ActionNode action = null;
        if (Actions.ContainsKey(actionKey))
        {
            action = Actions[actionKey];
        }
        return action;
    }

    public void AddParameter(string parameterKey, object value)
    {
        if (!Parameters.ContainsKey(parameterKey))
        {
            Parameters.Add(parameterKey, value);
        }
        else
        {
            UnityEngine.Debug.Log("A parameter with the key " + parameterKey + " already exists in the action " + Key);
        }
    }

    public object GetParameter(string parameterKey)
    {
        object value = null;
        if (Parameters.ContainsKey(parameterKey))
        {
            value = Parameters[parameterKey];
        }
        return value;
    }
}
