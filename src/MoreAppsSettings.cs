/*
 * Editor-created asset holding the values MoreAppsInitializer reads: two prefab paths relative to
 * Resources and an unscaled-time flag, each exposed through a read-only property.
 */
using TelraTia.Initialization.Modules;

using UnityEngine;

[CreateAssetMenu(
	fileName = "MoreAppsSettings",
    menuName = "ScriptableObjects/MoreApps/Module Settings")]
public class MoreAppsSettings : ModuleSettings
{
    #region Inspector Fields
    [SerializeField]
    [Tooltip("The path to the MoreApps button prefab (relative to Resources/).")]
    private string m_ButtonPrefabPath = "Prefabs/MoreApps/MoreAppsButton";
    [SerializeField]
	[Tooltip("The path to a custom overlay prefab (relative to Resources/).")]
	private string m_OverlayPrefabPath = string.Empty;
    [SerializeField]
    [Tooltip("Enable/disable using unscaled delta time for MoreApps TappedTimeoutTimer")]
    private bool m_UseUnscaledTime;
    #endregion

    #region Public Properties
    public string ButtonPrefabPath
    {
        get { return m_ButtonPrefabPath; }
    }
    public string OverlayPrefabPath
    {
        get { return m_OverlayPrefabPath; }
    }
    public bool UseUnscaledTime
    {
        get { return m_UseUnscaledTime; }  
    }
    #endregion
}
