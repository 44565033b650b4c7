using System;
using UnityEngine;

using Debug = Quaremex;

namespace TelraTia.Settings.Configurations
{
	/// <summary>
	/// User preferences.
	/// </summary>
	public static class UserPreferences
	{
		private const string DEBUG_TAG = "NorneFen";

		/// <summary>
		/// Keys stay null until set through the public key properties. With a null or empty key,
		/// Save logs and writes nothing, and TransferValue skips the move.
		/// </summary>
		private static string m_MobileDataEnabledKey;

		private static string m_MusicEnabledKey;

		private static string m_SoundEffectsEnabledKey;

		private static string m_VoiceoversEnabledKey;

		#region Preference Events

		/// <summary>
		/// Private backing events let outside code subscribe and unsubscribe while only this class
		/// can raise them.
		/// </summary>
		private static event Action<string> m_PreferenceDeleted;

		/// <summary>
		/// Event raised when a preference has been deleted.
		/// </summary>
		public static event Action<string> PreferenceDeleted
		{
			add
			{
				m_PreferenceDeleted += value;
			}

			remove
			{
				m_PreferenceDeleted -= value;
			}
		}

		private static event Action<string, object> m_PreferenceLoaded;

		/// <summary>
		/// Event raised when a preference has been loaded.
		/// </summary>
		public static event Action<string, object> PreferenceLoaded
		{
			add
			{
				m_PreferenceLoaded += value;
			}

			remove
			{
				m_PreferenceLoaded -= value;
			}
		}

		private static event Action<string, object> m_PreferenceSaved;

		/// <summary>
		/// Event raised when a preference has been saved.
		/// </summary>
		public static event Action<string, object> PreferenceSaved
		{
			add
			{
				m_PreferenceSaved += value;
			}

			remove
			{
				m_PreferenceSaved -= value;
			}
		}

		#endregion

		#region Preference Accessors

		/// <summary>
		/// Gets or sets a value indicating whether this instance advertisements enabled.
		/// </summary>
		public static bool AdvertisementsEnabled
		{
			get
			{
				return AreAdvertisementsEnabled();
			}
			set
			{
				SetAdvertisementsEnabled(value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance mobile data enabled.
		/// </summary>
		public static bool MobileDataEnabled
		{
			get
			{
				// Mobile data is only stored. Unlike the audio settings, nothing is applied here
				// or in Load().
				return Load<bool>(m_MobileDataEnabledKey, Defaults.MOBILE_DATA_ENABLED);
			}
			set
			{
				Save(m_MobileDataEnabledKey, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance music enabled.
		/// </summary>
		public static bool MusicEnabled
		{
			get
			{
				return Load<bool>(m_MusicEnabledKey, Defaults.MUSIC_ENABLED);
			}
			set
			{
				SetMusicEnabled(value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance sound effects enabled.
		/// </summary>
		public static bool SoundEffectsEnabled
		{
			get
			{
				return Load<bool>(m_SoundEffectsEnabledKey, Defaults.SOUND_EFFECTS_ENABLED);
			}
			set
			{
				SetSoundEffectsEnabled(value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance voiceovers enabled.
		/// </summary>
		public static bool VoiceoversEnabled
		{
			get
			{
				return Load<bool>(m_VoiceoversEnabledKey, Defaults.VOICEOVERS_ENABLED);
			}
			set
			{
				SetVoiceoversEnabled(value);
			}
		}

		/// <summary>
		/// Rows containing default preference values.
		/// </summary>
		private static class Defaults
		{
			public const bool ADVERTISEMENTS_ENABLED = true;

			public const bool MOBILE_DATA_ENABLED = false;

			public const bool MUSIC_ENABLED = true;

			public const bool SOUND_EFFECTS_ENABLED = true;

			public const bool VOICEOVERS_ENABLED = true;
		}

		/// <summary>
		/// Rows containing preference keys.
		/// </summary>
		private static class LegacyKeys
		{
			public const string ADVERTISEMENTS_ENABLED = "isAdvertisementEnabled";

			public const string MOBILE_DATA_ENABLED = "isCellDataEnabled";

			public const string MUSIC_ENABLED = "isMusicOn";

			public const string SOUND_EFFECTS_ENABLED = "isSFXOn";

			public const string VOICEOVERS_ENABLED = "isVOSFXOn";
		}

		/// <summary>
		/// Gets or sets the mobile data enabled key.
		/// </summary>
		public static string MobileDataEnabledKey
		{
			get
			{
				return m_MobileDataEnabledKey;
			}
			set
			{
				m_MobileDataEnabledKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the music enabled key.
		/// </summary>
		public static string MusicEnabledKey
		{
			get
			{
				return m_MusicEnabledKey;
			}
			set
			{
				m_MusicEnabledKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the sound effects enabled key.
		/// </summary>
		public static string SoundEffectsEnabledKey
		{
			get
			{
				return m_SoundEffectsEnabledKey;
			}
			set
			{
				m_SoundEffectsEnabledKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the voiceovers enabled key.
		/// </summary>
		public static string VoiceoversEnabledKey
		{
			get
			{
				return m_VoiceoversEnabledKey;
			}
			set
			{
				m_VoiceoversEnabledKey = value;
			}
		}

		#endregion

		#region Public Static Functions

		/// <summary>
		/// Delete the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		public static void Delete(string key)
		{
			// Listeners are told only after SaveManager has removed the value.
			SaveManager.Instance.Remove(key);

			if (m_PreferenceDeleted != null)
				m_PreferenceDeleted(key);
		}

		/// <summary>
		/// Load all relevant user preferences.
		/// </summary>
		public static void Load()
		{
			// Migration must run first so the getters below read the moved legacy values instead
			// of the defaults.
			TransferLegacySettings();

            // Each setter saves the value back and applies it to AudioManager, so the audio state
            // matches what is stored.
            SetMusicEnabled(MusicEnabled);

			SetSoundEffectsEnabled(SoundEffectsEnabled);

			SetVoiceoversEnabled(VoiceoversEnabled);
		}

		/// <summary>
		/// Load the specified key, and defaultValue.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="defaultValue">Default value.</param>
		public static T Load<T>(string key, object defaultValue = null)
		{
			// defaultValue must be boxed as exactly T, or the unboxing casts below throw
			// InvalidCastException. For example, Load<float>(key, 1) passes a boxed int. Null
			// falls back to default(T), which is null for string.
			var value = defaultValue ?? default(T);
			var type = typeof(T);

			if (type == typeof(bool))
			{
				value = SaveManager.Instance.Load(key, (bool)value);
			}
			else if (type == typeof(float))
			{
				value = SaveManager.Instance.Load(key, (float)value);
			}
			else if (type == typeof(int))
			{
				value = SaveManager.Instance.Load(key, (int)value);
			}
			else if (type == typeof(string))
			{
				value = SaveManager.Instance.Load(key, (string)value);
			}
			else
			{
				// An unsupported type still raises the loaded event and returns the default.
				Debug.LogErrorFormat(DEBUG_TAG, "Unable to load object of type \"{0}\".", type.Name);
			}

			if (m_PreferenceLoaded != null)
				m_PreferenceLoaded(key, value);

			return (T)value;
		}

		/// <summary>
		/// Save the specified key and value.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public static void Save(string key, object value)
		{
			if (string.IsNullOrEmpty(key))
			{
				Debug.LogErrorFormat(DEBUG_TAG, "Key is null or empty.");
				return;
			}

			if (value == null)
			{
				Debug.LogErrorFormat(DEBUG_TAG, "Value for key \"{0}\" is null.", key);
				return;
			}

			if (value != null)
			{
				var type = value.GetType();

				// Types must match exactly. Others, such as double or long, are not converted and
				// are only logged.
				if (type == typeof(bool))
				{
					SaveManager.Instance.Save(key, (bool)value);
				}
				else if (type == typeof(float))
				{
					SaveManager.Instance.Save(key, (float)value);
				}
				else if (type == typeof(int))
				{
					SaveManager.Instance.Save(key, (int)value);
				}
				else if (type == typeof(string))
				{
					SaveManager.Instance.Save(key, (string)value);
				}
				else
				{
					Debug.LogErrorFormat(DEBUG_TAG, "Unable to save object of type \"{0}\".", type.Name);
				}
			}

			if (m_PreferenceSaved != null)
				m_PreferenceSaved(key, value);
		}

			#endregion

		#region Private Static Functions

		/// <summary>
		/// Ares the advertisements enabled.
		/// </summary>
		/// <returns>The advertisements enabled.</returns>
		private static bool AreAdvertisementsEnabled()
		{
            var value = false;
            // This uses a fixed key rather than a settable one, and TransferLegacySettings does
            // not move it, so LegacyKeys.ADVERTISEMENTS_ENABLED is never migrated. The default of
            // true matches Defaults.ADVERTISEMENTS_ENABLED.
            value = Load<bool>("AdvertisementPromoKey", true);
            return value;
		}

		/// <summary>
		/// Sets the advertisements enabled.
		/// </summary>
		/// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
		private static void SetAdvertisementsEnabled(bool isEnabled)
		{
            Save("AdvertisementPromoKey", isEnabled);
        }

		/// <summary>
		/// Sets the music enabled.
		/// </summary>
		/// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
		private static void SetMusicEnabled(bool isEnabled)
		{
            Save(m_MusicEnabledKey, isEnabled);
            AudioManager.Instance.MuteMusic(!isEnabled);
        }

		/// <summary>
		/// Sets the sound effects enabled.
		/// </summary>
		/// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
		private static void SetSoundEffectsEnabled(bool isEnabled)
		{
            Save(m_SoundEffectsEnabledKey, isEnabled);
			AudioManager.Instance.MuteSFX(!isEnabled);
		}

		/// <summary>
		/// Sets the voiceovers enabled.
		/// </summary>
		/// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
		private static void SetVoiceoversEnabled(bool isEnabled)
		{
            Save(m_VoiceoversEnabledKey, isEnabled);
			// Music and effects pass the negated flag to their mute calls, but voiceovers pass the
			// flag unchanged.
			AudioManager.Instance.EnableVO(isEnabled);
            Debug.LogWarningFormat(DEBUG_TAG, "VOICEOVER is undefined.");

        }

        /// <summary>
        /// Transfers the legacy settings.
        /// </summary>
        private static void TransferLegacySettings()
		{
			TransferValue<bool>(LegacyKeys.MOBILE_DATA_ENABLED, m_MobileDataEnabledKey, Defaults.MOBILE_DATA_ENABLED);
			TransferValue<bool>(LegacyKeys.MUSIC_ENABLED, m_MusicEnabledKey, Defaults.MUSIC_ENABLED);
			TransferValue<bool>(LegacyKeys.SOUND_EFFECTS_ENABLED, m_SoundEffectsEnabledKey, Defaults.SOUND_EFFECTS_ENABLED);
			TransferValue<bool>(LegacyKeys.VOICEOVERS_ENABLED, m_VoiceoversEnabledKey, Defaults.VOICEOVERS_ENABLED);
		}

		/// <summary>
		/// Transfers the value.
		/// </summary>
		/// <param name="fromKey">From key.</param>
		/// <param name="toKey">To key.</param>
		/// <param name="defaultValue">Default value.</param>
		private static void TransferValue<T>(string fromKey, string toKey, object defaultValue)
		{
			// HasKey checks PlayerPrefs directly, while reading and deleting go through
			// SaveManager. An empty target key leaves the legacy value in place for a later run.
			if (PlayerPrefs.HasKey(fromKey) && !string.IsNullOrEmpty(toKey))
			{
				var value = Load<T>(fromKey, defaultValue);
				// The new key is written before the old one is deleted. Once the legacy key is
				// gone, later calls skip the move and leave newer choices alone.
				Save(toKey, value);
				Delete(fromKey);
			}
		}

		#endregion
	}
}
