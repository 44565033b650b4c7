/*
 * Registers the Swrve ad service under a module key and ties it to SwrveAdHandler. CreateInstance
 * stores the handler before the base setup runs, and the configuration is created as
 * SwrveAdConfiguration. HandleAd runs the base handling first, then passes the sorted ads, the
 * callback and the configured test-mode flag to the handler.
 */
using TelraTia.Configurations;

namespace Landano.Advertisements.Swrve
{
    public class SwrveWrapper : AdWrapper
    {
        const string MODULE_KEY = "SWRVEADVERTISEMENTS";
        public SwrveWrapper(){}

        public static void Load()
        {
            // The static Load must run for this wrapper to be registered under MODULE_KEY.
            RegisterService<SwrveWrapper>(MODULE_KEY);
        }
        
        protected override void CreateInstance()
        {
            m_CurrentAdHandler = GetHandlerInstance<SwrveAdHandler>();
            base.CreateInstance();
        }

        protected override DynamicConfiguration GetWrapperConfiguration()
        {
            return DynamicConfiguration.Create<SwrveAdConfiguration>();
        }

        protected override void HandleAd(System.Linq.IOrderedEnumerable<AdConfig.AdEntry> sortedAds, System.Action<bool> callback)
        {
            base.HandleAd(sortedAds, callback);
            GetHandlerInstance<SwrveAdHandler>().ManageAd(sortedAds, callback, m_Configuration.TestModeEnabled);
        }
    }
}
