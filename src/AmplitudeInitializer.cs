/*
 * Module initializer that starts the Amplitude wrapper loading and reads its readiness from the
 * wrapper's initialized flag.
 */
using TelraTia.Initialization.Modules;
using UnityEngine;
using Landano.Telemetry.Amplitude;

[CreateAssetMenu(fileName = "AmplitudeInitializer", menuName = "ScriptableObjects/Amplitude/Module Initializer")]
public class AmplitudeInitializer : ModuleInitializer<AmplitudeSettings>
{
    protected override void InitializeModule()
    {
        AmplitudeWrapper.Load();
        // Success is reported right after loading starts, so the wrapper's initialized flag may
        // still be false here.
        OnSuccess();
    }

    protected override bool IsModuleInitialized()
    {
        return AmplitudeWrapper.Initialized;
    }
}
