/*
 * Empty settings asset that gives the Chartboost module initializer its settings type.
 */
using TelraTia.Initialization.Modules;
using UnityEngine;

[CreateAssetMenu( fileName = "ChartboostSettings", menuName = "ScriptableObjects/Chartboost/Module Settings" )]
public class ChartboostSettings : ModuleSettings
{

}
