/*
 * Sets up MoreAppsManager from a MoreAppsSettings asset: the button prefab path and unscaled-time
 * flag go to Initialize, then an optional overlay path is applied, and the outcome is reported to
 * the base class through Fail or OnSuccess.
 */
using TelraTia.Initialization.Modules;
using TelraTia.MoreApps;

using UnityEngine;

[CreateAssetMenu(
    fileName = "MoreAppsInitializer",
    menuName = "ScriptableObjects/MoreApps/Module Initializer")]
public class MoreAppsInitializer : ModuleInitializer<MoreAppsSettings>
{
    protected override void InitializeModule()
    {
        var buttonPath = m_Settings.ButtonPrefabPath;
        var overlayPath = m_Settings.OverlayPrefabPath;
        var usingUnscaledTime = m_Settings.UseUnscaledTime;

        if (string.IsNullOrEmpty(buttonPath))
        {
            Fail("Missing button prefab path.");
            return;
        }
        
        MoreAppsManager.Instance.Initialize(buttonPath, usingUnscaledTime);

        if (!string.IsNullOrEmpty(overlayPath))
        {
            MoreAppsManager.Instance.SetCustomOverlayPath(overlayPath);
        }
        OnSuccess();
    }

    /// <summary>
    /// Checks only that a manager instance exists, not that InitializeModule reached OnSuccess.
    /// </summary>
    protected override bool IsModuleInitialized()
    {
        return !MoreAppsManager.IsInstanceNull;
    }
}
