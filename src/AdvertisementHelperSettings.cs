using TelraTia.Initialization.Modules;
using UnityEngine;

/// <summary>
/// Module settings for the advertisement helper
/// </summary>
[CreateAssetMenu(fileName = "AdvertisementHelperSettings", menuName = "ScriptableObjects/AdvertisementHelper/Module Settings")]
public class AdvertisementHelperSettings : ModuleSettings
{
}
