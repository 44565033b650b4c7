/*
 * Registers the AppLovin ad wrapper and reports success right after the registration call.
 */
using UnityEngine;
using TelraTia.Initialization.Modules;
using Landano.AppLovin;

[CreateAssetMenu(fileName = "AppLovinInitializer", menuName = "ScriptableObjects/AppLovin/Module Initializer")]
public class AppLovinInitializer : ModuleInitializer<AppLovinSettings>
{
    protected override void InitializeModule()
    {
        AppLovinWrapper.Load();
        OnSuccess();
    }

    protected override bool IsModuleInitialized()
    {
        // Completion is judged by the ad wrapper's own state, not by the success call above.
        return Landano.Advertisements.AdWrapper.IsInitialized<AppLovinWrapper>();
    }

}
