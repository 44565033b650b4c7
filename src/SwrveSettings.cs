/*
 * Empty settings asset for the Swrve module, creatable from the asset menu.
 */
using TelraTia.Initialization.Modules;
using UnityEngine;

[CreateAssetMenu(fileName = "SwrveSettings", menuName = "ScriptableObjects/Swrve/Module Settings")]
public class SwrveSettings : ModuleSettings
{
}
