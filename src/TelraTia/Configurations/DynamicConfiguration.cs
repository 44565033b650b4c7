using System;
using System.IO;
using TelraTia.JsonUtilities;
using UnityEngine;

namespace TelraTia.Configurations
{
	/// <summary>
	/// A configuration read from Resources "Configs/&lt;Key&gt;" (see JSONFile.DefaultPathWithKey). There is
	/// no data server: Load answers at once, raising Updated and then ServerResponseReceived.
	/// Remote values that subclasses lay over the file are cached under persistentDataPath, unless
	/// IsCacheEnabled is false, and used again while the bundled file keeps the same ":hash".
	/// </summary>
	public abstract class DynamicConfiguration : ScriptableObject
	{
		private const string CACHE_FOLDER = "Configs";

		private JSONFile m_JsonFile;

		public event Action<DynamicConfiguration> Updated;
		public event Action<DynamicConfiguration> ServerResponseReceived;

		protected abstract string Key { get; }

		protected virtual bool IsCacheEnabled
		{
			get { return true; }
		}

		protected JSONFile JsonFile
		{
			get { return m_JsonFile; }
		}

		private string CachePath
		{
			get { return Path.Combine(Application.persistentDataPath, CACHE_FOLDER, Key + ".json"); }
		}

		public static T Create<T>() where T : DynamicConfiguration
		{
			return CreateInstance<T>();
		}

		public void Load()
		{
			m_JsonFile = CreateInstance<JSONFile>();
			m_JsonFile.Initialize(JSONFile.DefaultPathWithKey(Key));
			if (IsCacheEnabled && File.Exists(CachePath))
			{
				var cached = CreateInstance<JSONFile>();
				cached.Initialize(CachePath);
				if (cached.GetHash().StartsWith(m_JsonFile.GetHash()))
				{
					m_JsonFile = cached;
				}
			}

			LoadFromJsonFile(m_JsonFile);
			if (ApplyRemoteValues(m_JsonFile))
			{
				LoadFromJsonFile(m_JsonFile);
				SaveCache();
			}

			RaiseUpdated();
			if (ServerResponseReceived != null)
			{
				ServerResponseReceived(this);
			}
		}

		protected abstract void LoadFromJsonFile(JSONFile jsonFile);

		/// <summary>
		/// Lays remote values over the file's; true when any changed.
		/// </summary>
		protected virtual bool ApplyRemoteValues(JSONFile jsonFile)
		{
			return false;
		}

		protected void RaiseUpdated()
		{
			if (Updated != null)
			{
				Updated(this);
			}
		}

		protected void SaveCache()
		{
			if (IsCacheEnabled)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(CachePath));
				File.WriteAllText(CachePath, m_JsonFile.ToJson());
			}
		}
	}
}
