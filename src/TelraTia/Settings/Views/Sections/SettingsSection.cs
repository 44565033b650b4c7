using UnityEngine;

using TelraTia.Settings.Configurations;

namespace TelraTia.Settings.Views.Sections
{
    /// <summary>
    /// A section of the settings menu; its delegates are registered while it is enabled.
    /// </summary>
    public class SettingsSection : MonoBehaviour
    {
        protected virtual void OnEnable()
        {
            RegisterDelegates();
        }

        protected virtual void OnDisable()
        {
            UnregisterDelegates();
        }

        protected virtual void Initialize(SettingsConfiguration config)
        {
        }

        protected virtual void RegisterDelegates()
        {
        }

        protected virtual void UnregisterDelegates()
        {
        }
    }
}
