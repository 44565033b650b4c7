using System.Collections.Generic;
using TelraTia.Initialization.Modules;
using UnityEngine;

namespace TelraTia.Initialization
{
	/// <summary>
	/// The game's start: after the first scene has loaded, the asset at Resources "GameInitializer"
	/// runs its module initializers in order, then, once each has reported, InitializeGame and the launch telemetry.
	/// </summary>
	public abstract class GameInitializer : ScriptableObject
	{
		private const string RESOURCE_PATH = "GameInitializer";

		[SerializeField]
		private List<ModuleInitializer> m_Modules = new List<ModuleInitializer>();

		private int m_PendingModules;

		[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
		private static void OnApplicationLaunch()
		{
			var initializer = Resources.Load<GameInitializer>(RESOURCE_PATH);
			if (initializer == null)
			{
				Debug.LogError("GameInitializer: no asset at Resources/" + RESOURCE_PATH);
				return;
			}
			initializer.Initialize();
		}

		private void Initialize()
		{
			m_PendingModules = m_Modules.Count + 1;
			for (int i = 0; i < m_Modules.Count; i++)
			{
				if (m_Modules[i] != null)
				{
					m_Modules[i].Initialize(OnModuleReported);
				}
				else
				{
					Debug.LogWarning(string.Format("[ModuleInitializer] module {0} of {1} is missing", i + 1, m_Modules.Count));
					OnModuleReported(null);
				}
			}
			OnModuleReported(null);
		}

		private void OnModuleReported(ModuleInitializer module)
		{
			m_PendingModules--;
			if (m_PendingModules == 0)
			{
				InitializeGame();
				Telemetry.TelemetryEvents.Launch();
			}
		}

		protected virtual void InitializeGame()
		{
		}
	}
}
