using System.Security;

namespace TelraTia.Telemetry
{
    /// <summary>
    /// An action of the flow definition: &lt;action key view overlay&gt;. It leads to the view keyed
    /// View, opened over the current one when IsOverlay; with no view it closes the current overlay.
    /// </summary>
    public class ActionNode
    {
        public string Key { get; private set; }
        public string View { get; private set; }
        public bool IsOverlay { get; private set; }

        public ActionNode(SecurityElement action)
        {
            Key = action.Attribute("key");
            View = action.Attribute("view");
            IsOverlay = action.Attribute("overlay") == "true";
        }
    }
}
