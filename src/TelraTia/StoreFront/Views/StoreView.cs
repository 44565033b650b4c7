using UnityEngine;

namespace TelraTia.StoreFront.Views
{
    /// <summary>
    /// A store screen. m_SettingsViewKey is the settings view's key: a store opened from there skips
    /// its own age gate, since the settings had one.
    /// </summary>
    public class StoreView : View
    {
        [SerializeField]
        protected string m_SettingsViewKey = "INFO";
    }
}
