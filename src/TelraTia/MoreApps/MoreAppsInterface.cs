using UnityEngine;

namespace TelraTia.MoreApps
{
    /// <summary>
    /// Shows the More Apps page in the web view. The web view here returns at once, so the page
    /// counts as closed straight away: the game is resumed and the interface removed.
    /// </summary>
    public class MoreAppsInterface : MonoBehaviour
    {
        public void ShowMoreAppsWebView()
        {
            MoreAppsManager manager = MoreAppsManager.Instance;
            manager.MoreAppsOpeningCallback();
            NativeWebViewManager.Instance.OpenNativeWebView(manager.ContentURL);
            manager.Pause(false);
            manager.MoreAppsFinishedCallback();
            Destroy(gameObject);
        }
    }
}
