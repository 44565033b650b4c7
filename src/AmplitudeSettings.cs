/*
 * Empty settings asset type that parameterizes the Amplitude module initializer.
 */
using TelraTia.Initialization.Modules;
using UnityEngine;

[CreateAssetMenu(fileName = "AmplitudeSettings", menuName = "ScriptableObjects/Amplitude/Module Settings")]
public class AmplitudeSettings : ModuleSettings { }
