/*
 * Initialize stores the callback and runs the subclass's InitializeModule. A thrown exception
 * becomes Fail with the exception's type name and message. The subclass may report during the call
 * or later. Report lets through only the first report of each Initialize, records whether it
 * succeeded, logs it, and calls back.
 */
using System;
using UnityEngine;

namespace TelraTia.Initialization.Modules
{
	/// <summary>
	/// Starts one module of the game. InitializeModule reports once, through OnSuccess or Fail;
	/// reports after the first are ignored. IsModuleInitialized tells whether the module is up.
	/// </summary>
	public abstract class ModuleInitializer : ScriptableObject
	{
		private Action<ModuleInitializer> m_OnReported;
		private bool m_HasReported;
		private bool m_Succeeded;

		public bool Succeeded
		{
			get { return m_Succeeded; }
		}

		public bool IsInitialized
		{
			get { return IsModuleInitialized(); }
		}

		public void Initialize(Action<ModuleInitializer> onReported)
		{
			m_OnReported = onReported;
			// The reset lets Initialize run again and report once more.
			m_HasReported = false;
			try
			{
				InitializeModule();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				Fail(e.GetType().Name + ": " + e.Message);
			}
		}

		protected abstract void InitializeModule();

		protected abstract bool IsModuleInitialized();

		protected void OnSuccess()
		{
			Report(true, "success");
		}

		protected void Fail(string reason)
		{
			Report(false, "failed: " + reason);
		}

		private void Report(bool succeeded, string result)
		{
			if (m_HasReported)
			{
				return;
			}
			m_HasReported = true;
			m_Succeeded = succeeded;
			// The log notes when a module has reported but IsModuleInitialized is still false.
			Debug.Log(string.Format("[ModuleInitializer] {0}: {1}{2}", GetType().Name, result, IsModuleInitialized() ? string.Empty : " (module not ready yet)"));
			if (m_OnReported != null)
			{
				m_OnReported(this);
			}
		}
	}

	/// <summary>
	/// A module initializer with a settings asset of its own type, set in the inspector.
	/// </summary>
	public abstract class ModuleInitializer<TSettings> : ModuleInitializer where TSettings : ModuleSettings
	{
		[SerializeField]
		protected TSettings m_Settings;
	}
}
