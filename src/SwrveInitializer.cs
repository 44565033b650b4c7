/*
 * Starts the Swrve component as a module, reporting success at once and again on each resource
 * update.
 */
using TelraTia.Initialization.Modules;
using UnityEngine;

[CreateAssetMenu(fileName = "SwrveInitializer", menuName = "ScriptableObjects/Swrve/Module Initializer")]
public class SwrveInitializer : ModuleInitializer<SwrveSettings>
{
    protected override void InitializeModule()
    {
        SwrveComponent.ResourcesUpdatedCallback += OnSuccess;
        SwrveComponent.Instance.Initialize();
        OnSuccess();
    }

    protected override bool IsModuleInitialized()
    {
        // Ready only when an instance exists and reports itself initialized.
        return SwrveComponent.IsInstanceNull == false
            && SwrveComponent.Instance.IsInitialized == true;
    }
}
