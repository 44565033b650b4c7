/*
 * Creates the tray's configuration through DynamicConfiguration and keeps it on the component
 * instance, so later reads of Configuration return the same object.
 */
using TelraTia.Configurations;

namespace Landano.CrossPromo
{
    /// <summary>
    /// The cross-promo tray. Its configuration is loaded on first use.
    /// </summary>
    public class CrossPromoDrawer : SingletonComponent<CrossPromoDrawer>
    {
        private CrossPromoConfiguration m_Configuration;

        public CrossPromoConfiguration Configuration
        {
            get
            {
                if (m_Configuration == null)
                {
                    m_Configuration = DynamicConfiguration.Create<CrossPromoConfiguration>();
                    // The field is set before Load runs, so the getter never creates or loads it
                    // again.
                    m_Configuration.Load();
                }
                return m_Configuration;
            }
        }
    }
}
