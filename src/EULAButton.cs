using UnityEngine;

public class EULAButton : UIButton
{
    public EULAButton() : base()
    {
    }

    /// <summary>
    /// The base handler runs first, then one of two outcomes follows depending on reachability.
    /// </summary>
    public override void OnButtonFire()
    {
        base.OnButtonFire();

        //Only show the web view if we can reach the net
        if (LandanoInternetReachability.Instance.IsInternetReachable)
        {
            // Opens the licence agreement page in the in-app web view.
            NativeWebViewManager.NativeWebViewShowView("http://www.studio.example/?p=eula");
        }
        else
        {
            // Without a connection, a popup is shown instead of an empty web view.
            GenericFunctions.ShowNoWifiPopup();
        }
    }
}
