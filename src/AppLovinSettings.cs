/*
 * Empty settings asset type paired with the AppLovin module initializer.
 */
using UnityEngine;
using TelraTia.Initialization.Modules;

[CreateAssetMenu(fileName = "AppLovinSettings", menuName = "ScriptableObjects/AppLovin/Module Settings")]
public class AppLovinSettings : ModuleSettings
{
}
