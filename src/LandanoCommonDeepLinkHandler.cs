using System.Collections.Generic;
using TelraTia.AgeGates;
using TelraTia.Swrve.FlowManagement;
using TelraTia.Utilities.DeepLinks;
using UnityEngine.SceneManagement;

/// <summary>
/// This class manages the deep link registration and execution, to do with common functionality across all Landano games, like
/// 
/// 	- Opening an external URL
/// 	and the usual RateThisApp, OpenStore, and OpenStoreToPack.
/// </summary>
public class LandanoCommonDeepLinkHandler : TelraTia.Utilities.DeepLinks.IDeepLinkHandler
{
    // This private class defines what DeepLinks are used here.
    private static class DeepLinks
    {
        /// <summary>
        /// Prefix shared by every link constant below.
        /// </summary>
        const string SCHEME = "landano://";

        public const string OPEN_URL = SCHEME + "OpenURL";
        public const string OPEN_URL_WITH_AGE_GATE = SCHEME + "OpenUrlWithAgeGate";

        public const string RATE_THIS_APP = SCHEME + "RateThisApp";

        public const string TRIGGER_ACTION = SCHEME + "TriggerAction";
        public const string OPEN_STORE = SCHEME + "OpenStore";
        public const string OPEN_STORE_TO_PACK = SCHEME + "OpenStoreToPack";
    }
    
    /// <summary>
    /// FlowManager action used by both store links; it is already upper case, so TriggerAction's
    /// upper-casing leaves it unchanged.
    /// </summary>
    const string GO_TO_STORE_ACTION = "GO_TO_STORE";
    /// <summary>
    /// Parameter key under which OpenStoreToPack passes the pack name.
    /// </summary>
    const string PACK_NAME_KEY = "Item";
    const string URL_FORMAT = "{0}://{1}";
    const char SLASH = '/';
    static readonly char[] SPLIT_CHARS = new char[]{SLASH};
    /// <summary>
    /// OpenUrl drops any protocol not listed here without notice; the match is case-sensitive, so
    /// "HTTP" is rejected.
    /// </summary>
    static readonly List<string> VALID_URL_PROTOCOLS = new List<string>() {"http", "https"};
    
    /// <summary>
    /// Opens the URL only for an allowed protocol, formatting it through URL_FORMAT as protocol,
    /// then "://", then the address.
    /// </summary>
    static void OpenUrl(string protocol, string address)
    {
        if(VALID_URL_PROTOCOLS.Contains(protocol))
        {
            var url = string.Format(URL_FORMAT, protocol, address);
            UnityEngine.Application.OpenURL(url);
        }
    }

    static void OpenUrlWithAgeGate(string protocol, string address)
    {
        ShowAgeGate(OpenUrl, protocol, address, true);
    }

    static void TriggerAction(string action)
    {
        // Upper-casing lets a link pass a name such as "go_to_store" and still reach
        // "GO_TO_STORE". The scene loads additively.
        SingletonComponent<FlowManager>.Instance.TriggerAction((action.ToUpper()), null, null, LoadSceneMode.Additive);
    }
    
    #region Age Gate Wrappers

    /// <summary>
    /// The callback runs only on the gate's Succeeded event. showLeavingMessage sets
    /// ShowLeavingAgeGate.
    /// </summary>
    static void ShowAgeGate(System.Action callback, bool showLeavingMessage = false)
    {
        var ageGateBuilder = new AgeGateBuilder();
        ageGateBuilder.Succeeded += callback;
        ageGateBuilder.ShowLeavingAgeGate = showLeavingMessage;
        ageGateBuilder.ShowAgeGate();
    }

    /// <summary>
    /// This overload and the next capture their arguments in a closure, so the parameterless gate
    /// can run the callback later.
    /// </summary>
    static void ShowAgeGate(System.Action<string> callback, string parameter, bool showLeavingMessage = false)
    {
        ShowAgeGate(() => callback(parameter), showLeavingMessage);
    }
    
    static void ShowAgeGate(System.Action<string, string> callback, string parameter1, string parameter2, bool showLeavingMessage = false)
    {
        ShowAgeGate(() => callback(parameter1, parameter2), showLeavingMessage);
    }
    #endregion
    
    #region OpenURL

    [DeepLink(DeepLinks.OPEN_URL, true)]
    static void OpenUrlHandler(string url)
    {
        // For "https/host/page" the split gives ["https","host","page"], so the protocol is
        // "https" and the address is "host/page". RemoveEmptyEntries collapses doubled slashes. An
        // argument such as "https:/host" yields the protocol "https:", which OpenUrl rejects.
        var parts = url.Split(SPLIT_CHARS, System.StringSplitOptions.RemoveEmptyEntries);
        // At least a protocol and one address segment are required; otherwise nothing happens.
        if (parts != null && parts.Length > 1)
        {
            var protocol = parts[0];
            var address = string.Join(SLASH.ToString(), parts, 1, parts.Length - 1);
            OpenUrl(protocol, address);
        }
    }
    #endregion


    #region OpenUrlWithAgeGate
    [DeepLink(DeepLinks.OPEN_URL_WITH_AGE_GATE, true)]
    static void OpenUrlWithAgeGateHandler(string url)
    {
        // Parses like OpenUrlHandler, but opens only after the leaving age gate succeeds.
        var args = url.Split(SPLIT_CHARS, System.StringSplitOptions.RemoveEmptyEntries);
        if (args.Length > 1)
        {
            var protocol = args[0];
            var address = string.Join(SLASH.ToString(), args, 1, args.Length - 1);
            OpenUrlWithAgeGate(protocol, address);
        }
    }
    #endregion

    #region RateThisApp
    /// <summary>
    /// Shares its link constant with the overload taking showAgeGate.
    /// </summary>
    [DeepLink(DeepLinks.RATE_THIS_APP)]
    static void RateThisAppHandler()
    {
        SingletonComponent<RateThisAppManager>.Instance.HandleRateItPressed();
    }

    [DeepLink(DeepLinks.RATE_THIS_APP)]
    static void RateThisAppHandlerAgeGate(bool showAgeGate)
    {
        // With the gate, rating happens only on success. The return stops the rating from also
        // running immediately.
        if(showAgeGate)
        {
            var ageGateBuilder = new AgeGateBuilder();
            ageGateBuilder.Succeeded += RateThisAppHandler;
            ageGateBuilder.ShowLeavingAgeGate = true;
            ageGateBuilder.ShowAgeGate();
            return;
        }
        
        RateThisAppHandler();
    }
    #endregion
    
    #region Store

    [DeepLink(DeepLinks.OPEN_STORE)]
    static void OpenStoreHandler()
    {
        // Routes through TriggerActionHandler, so the store opens by the same path as a
        // TriggerAction link.
        TriggerActionHandler(GO_TO_STORE_ACTION);
    }

    [DeepLink(DeepLinks.OPEN_STORE)]
    static void OpenStoreWithAgeGateHandler(bool showAgeGate)
    {
        TriggerActionWithAgeGateHandler(GO_TO_STORE_ACTION, showAgeGate);
    }
    #endregion
    
    #region StoreToPack
    [DeepLink(DeepLinks.OPEN_STORE_TO_PACK)]
    static void OpenStoreToPack(string pack)
    {
        // The pack name travels as the action parameter under PACK_NAME_KEY.
        Dictionary<string, object> actionParameters = new Dictionary<string, object>();
        actionParameters.Add(PACK_NAME_KEY, pack);
        // Unlike TriggerAction, this action name is not upper-cased.
        SingletonComponent<FlowManager>.Instance.TriggerAction(GO_TO_STORE_ACTION, actionParameters, null, LoadSceneMode.Additive);
    }
    
    [DeepLink(DeepLinks.OPEN_STORE_TO_PACK)]
    static void OpenStoreToPackWithAgeGate(string pack, bool showAgeGate)
    {
        // This gate uses the default showLeavingMessage of false, unlike the URL and rate-app
        // gates.
        if(showAgeGate)
            ShowAgeGate(OpenStoreToPack, pack);
        else
            OpenStoreToPack(pack);
    }
    #endregion

    #region TriggerAction

    [DeepLink(DeepLinks.TRIGGER_ACTION)]
    static void TriggerActionHandler(string action)
    {
        TriggerAction(action);
    }

    [DeepLink(DeepLinks.TRIGGER_ACTION)]
    static void TriggerActionWithAgeGateHandler(string action, bool showAgeGate)
    {
        // Also gates without the leaving message.
        if(showAgeGate)
            ShowAgeGate(TriggerAction, action);
        else
            TriggerAction(action);
    }
    
    #endregion
}
