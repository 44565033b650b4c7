/*
 * Connects the Vungle SDK to the shared ad wrapper. Load registers the wrapper under its module
 * key, and Initialize starts the SDK. The SDK's initialize event then marks setup complete, and ad
 * work goes to a VungleAdHandler.
 */
using UnityEngine;
using Landano.Advertisements;
using Landano.Vungle.Configurations;
using TelraTia.Configurations;


namespace Landano.Vungle
{
    public class VungleWrapper : AdWrapper
    {
        private const string MODULE_KEY = "VUNGLE";

        public VungleWrapper():base()
        {

        }

        public static void Load()
        {
            RegisterService<VungleWrapper>(MODULE_KEY);
        }

        public override void Initialize()
        {
            base.Initialize();
            // Runs at most once, and only when an SDK id exists, the service is enabled and server
            // settings have arrived; setting the flag first makes later calls skip this block.
            if (!m_IsAdFeaturesIntialized && m_Configuration.SDKPrimaryID != null && m_Configuration.Enabled && m_IsUpdatedFromServer)
            {
                m_IsAdFeaturesIntialized = true;
                global::Vungle.init(m_Configuration.SDKPrimaryID);
                global::Vungle.onInitializeEvent += DidInitializeVungle;
            }
        }

        public override bool IsRewardAdLoaded(string adUnit)
        {
            return global::Vungle.isAdvertAvailable(adUnit);
        }

        public override bool IsInterstitialLoaded(string adUnit)
        {
            return global::Vungle.isAdvertAvailable(adUnit);
        }

        protected override void CreateInstance()
        {
            // The handler is assigned before the base call runs.
            m_CurrentAdHandler = GetHandlerInstance<Landano.Vungle.VungleAdHandler>();
            base.CreateInstance();
        }

        protected override DynamicConfiguration GetWrapperConfiguration()
        {
            return DynamicConfiguration.Create<VungleConfiguration>();
        }

        private void DidInitializeVungle()
        {
            // Unsubscribing first stops a later initialize event from completing setup twice.
            global::Vungle.onInitializeEvent -= DidInitializeVungle;
            SetInitComplete();
        }
    }
}
