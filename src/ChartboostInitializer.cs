/*
 * Unity asset that starts the Chartboost module by registering its ad wrapper service.
 */
using TelraTia.Initialization.Modules;
using TelraTia.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;
using Landano.Advertisements;
using Landano.Chartboost;

[CreateAssetMenu( fileName = "ChartboostInitializer", menuName = "ScriptableObjects/Chartboost/Module Initializer" )]
public class ChartboostInitializer : ModuleInitializer<ChartboostSettings>
{
	protected override void InitializeModule()
	{
		CBWrapper.Load();
        // Success is reported right after registration; SDK readiness shows later only through
        // IsModuleInitialized.
        OnSuccess();
	}

    protected override bool IsModuleInitialized()
    {
        return AdWrapper.IsInitialized<CBWrapper>();
    }
}
