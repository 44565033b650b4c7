using UnityEngine;

namespace TelraTia.Initialization.Modules
{
	/// <summary>
	/// The settings asset of a module initializer.
	/// </summary>
	public abstract class ModuleSettings : ScriptableObject
	{
	}
}
