using TelraTia.Initialization.Modules;
using UnityEngine;

/// <summary>
/// Module initializer for the advertisement helper.
/// </summary>
/// <seealso cref="TelraTia.Initialization.Modules.ModuleInitializer{AdvertisementHelperSettings}" />
[CreateAssetMenu(fileName = "AdvertisementHelperInitializer", menuName = "ScriptableObjects/AdvertisementHelper/Module Initializer")]
public class AdvertisementHelperInitializer : ModuleInitializer<AdvertisementHelperSettings>
{
	/// <summary>
	/// Initializes the module
	/// </summary>
	protected override void InitializeModule()
	{
		// Success is reported right after Initialize returns, so any failure inside it still
		// counts as a successful module start.
		Landano.Advertisements.AdvertisementHelper.Initialize();
		OnSuccess();
	}

	/// <summary>
	/// Determines whether this instance is loaded..
	/// </summary>
	protected override bool IsModuleInitialized()
	{
		// Reads the helper's own flag, so the module counts as initialized however Initialize was
		// reached.
		return Landano.Advertisements.AdvertisementHelper.Initialized;
	}
}
