using UnityEngine;

namespace TelraTia.Analytics
{
	/// <summary>
	/// Present in Resources as "DevSettings" only in development builds; its presence marks an
	/// internal device.
	/// </summary>
	public class DevSettings : ScriptableObject
	{
	}
}
