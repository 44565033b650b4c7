/*
 * Shows a Swrve ad by firing a Swrve named event whose name is the ad's Id. It then records
 * success and reports a displayed status to the listener.
 */
using TelraTia.Advertisements.Swrve;
using UnityEngine;

namespace Landano.Advertisements.Swrve
{
    public class SwrveAdHandler : AdHandler
    {
        protected override void CallService()
        {
            base.CallService();
            string eventToTrigger = m_AdBeingProcessed.Id;
            ShowInterstitial(eventToTrigger);
            // ShowInterstitial returns nothing, so success and the displayed status are set even
            // when the SDK is not initialized and no event was sent.
            m_AdSuccess = true;
            m_Listener.SendServiceStatus(Advertisements.Services.AdStatusListener.eAdvertisementServiceStatus.AD_DISPLAYED);
        }
        static void ShowInterstitial(string eventName)
        {
            if(SwrveComponent.Instance.IsInitialized)
                SwrveComponent.Instance.SDK.NamedEvent(eventName, null);
        }
    }
}
