/*
 * Registers AppLovin as an ad service under its module key and adapts it to the shared wrapper. It
 * starts the SDK once the configuration is enabled and updated from the server, and it answers
 * load checks through AppLovin. It also supplies the AppLovin handler, and it treats empty ad unit
 * ids as null.
 */
using TelraTia.Configurations;

namespace Landano.AppLovin
{
    using Advertisements;
    using Configurations;

    public class AppLovinWrapper : AdWrapper
    {
        const string MODULE_KEY = "APPLOVIN";

        public AppLovinWrapper() : base() { }

        public new static void Load()
        {
           AdWrapper.RegisterService<AppLovinWrapper>(MODULE_KEY);
        }

        public override void Initialize()
        {
            base.Initialize();
            // Runs the SDK start at most once; until the configuration is enabled and updated from
            // the server, calls do only the base work.
            if (!m_IsAdFeaturesIntialized && m_Configuration.Enabled && m_IsUpdatedFromServer)
            {
                if (!string.IsNullOrEmpty(m_Configuration.SDKPrimaryID))
                    global::AppLovin.SetSdkKey(m_Configuration.SDKPrimaryID);

                global::AppLovin.InitializeSdk();
                m_IsAdFeaturesIntialized = true;
                SetInitComplete();
            }
        }

        public override bool IsRewardAdLoaded(string adUnit)
        {
            if (string.IsNullOrEmpty(adUnit))
                adUnit = null;

            return global::AppLovin.IsIncentInterstitialReady(adUnit);
        }

        public override bool IsInterstitialLoaded(string adUnit)
        {
            if (string.IsNullOrEmpty(adUnit))
                adUnit = null;

            return global::AppLovin.HasPreloadedInterstitial(adUnit);
        }

        protected override void CreateInstance()
        {
            // The handler is assigned before the base runs.
            m_CurrentAdHandler = GetHandlerInstance<AppLovinAdHandler>();
            base.CreateInstance();
        }

        protected override DynamicConfiguration GetWrapperConfiguration()
        {
            return DynamicConfiguration.Create<AppLovinConfiguration>();
        }
    }
    
}
