/*
 * Reads Swrve settings from the JSON configuration keyed "Swrve". Each value falls back to its
 * entry in Defaults when the file lacks it, and the values are exposed as read-only properties.
 * Until LoadFromJsonFile runs with a non-null file, the fields keep C# type defaults (0, null,
 * false), not the values in Defaults. IsCountryEnabled checks a country code against the
 * configured code list.
 */
using TelraTia.Configurations;
using TelraTia.EditorUtilities;
using TelraTia.Extensions;
using TelraTia.JsonUtilities;
using UnityEngine;

namespace TelraTia.Swrve
{
	/// <summary>
	/// Loads the configuration and initialises Swrve data based on:
	/// 
	/// * app id
	/// * app key
	/// * whether to show messages, push notifications and create conversations
	/// * enable/disable setting
	/// * allowed country code if available
	/// * auto downloading frequency
	/// * auto downloading enable/disable setting
	/// * auto downloading refresh user properties setting
	/// * "use unity id" setting
	/// </summary>
	public class SwrveComponentConfiguration : SwrveDynamicConfiguration
	{
		/// <summary>
		/// Returned by Key, so it names the configuration entry this class loads.
		/// </summary>
		public	const	string	CONFIG_FILENAME	= "Swrve";

		private	int		m_AppId;
		private	string	m_AppKey;
		private bool	m_PushNotificationEnabled;
		private bool	m_AutoDownloadCampaignsAndResources;
		private float		m_LandanoAutoDownloadFrequency;
		private bool	m_LandanoAutoDownloadResources;
		private bool	m_LandanoAutoDownloadRefreshUserProperties;
		private bool	m_UseUnityId;
		private bool	m_MessagingEnabled;
		private bool	m_ConversationsEnabled;
		private bool	m_ABTestDetailsEnabled;
		private bool	m_Enabled;
		/// <summary>
		/// Held as one string and searched by substring in IsCountryEnabled, not parsed into a
		/// list.
		/// </summary>
		private string	m_EnabledCountryCodes;
		private string	m_ResourceVersion;
		private bool	m_TelemetryEnabled;
		private string	m_Environment;

		public int AppID { get { return m_AppId; } }
		public string AppKey { get { return m_AppKey; } }
		public bool PushNotificationEnabled { get { return m_PushNotificationEnabled; } }
		public bool AutoDownloadCampaignsAndResources { get { return m_AutoDownloadCampaignsAndResources; } }
		/// <summary>
		/// Property names differ from keys: AutoDownloadFrequency reads
		/// LandanoAutoDownloadFrequency and ShouldAutoDownload reads
		/// LandanoAutoDownloadResources.
		/// </summary>
		public float AutoDownloadFrequency { get { return m_LandanoAutoDownloadFrequency; } }
		public bool ShouldAutoDownload { get { return m_LandanoAutoDownloadResources; } }
		public bool ShouldRefreshUserProperties { get { return m_LandanoAutoDownloadRefreshUserProperties; } }
		public bool UseUnityID { get { return m_UseUnityId; } }
		public bool MessagingEnabled { get { return m_MessagingEnabled; } }
		public bool ConversationsEnabled { get { return m_ConversationsEnabled; } }
		public bool ABTestDetailsEnabled { get { return m_ABTestDetailsEnabled; } }
		public bool IsEnabled { get { return m_Enabled; } }
		public bool TelemetryEnabled { get { return m_TelemetryEnabled; } }
		public string EnabledCountryCodes { get { return m_EnabledCountryCodes; } }
		public string ResourceVersion { get { return m_ResourceVersion; } }
		public string Environment { get { return m_Environment; } }

		/// <summary>
		/// Read from the native application version on each access, not from the JSON.
		/// </summary>
		public string AppVersion { get { return Utils.GetNativeApplicationVersion(); } }

		protected override string Key { get { return CONFIG_FILENAME; } }

		/// <summary>
		/// A null file leaves every field as it was, whether earlier loaded values or type
		/// defaults.
		/// </summary>
		protected override void LoadFromJsonFile(JSONFile jsonFile)
		{
			if (jsonFile != null)
			{
				// Each GetValue call pairs a key from Keys with the matching default from
				// Defaults.
				var jn = jsonFile.Values;

				m_AppId								= jn.GetValue(Keys.APP_ID, Defaults.APP_ID);
				m_AppKey							= jn.GetValue(Keys.APP_KEY, Defaults.APP_KEY);
				m_PushNotificationEnabled			= jn.GetValue(Keys.PUSH_NOTIFICATION_ENABLED, Defaults.PUSH_NOTIFICATION_ENABLED);
				m_AutoDownloadCampaignsAndResources	= jn.GetValue(Keys.AUTO_DOWNLOAD_CAMPAIGNS_AND_RESOURCES, Defaults.AUTO_DOWNLOAD_CAMPAIGNS_AND_RESOURCES);
				m_LandanoAutoDownloadFrequency			= jn.GetValue(Keys.LANDANO_AUTO_DOWNLOAD_FREQUENCY, Defaults.LANDANO_AUTO_DOWNLOAD_FREQUENCY);
				m_LandanoAutoDownloadResources			= jn.GetValue(Keys.LANDANO_AUTO_DOWNLOAD_RESOURCES, Defaults.LANDANO_AUTO_DOWNLOAD_RESOURCES);
				m_LandanoAutoDownloadRefreshUserProperties	= jn.GetValue(Keys.LANDANO_AUTO_DOWNLOAD_REFRESH_USER_PROPERTIES, Defaults.LANDANO_AUTO_DOWNLOAD_REFRESH_USER_PROPERTIES);
				m_UseUnityId						= jn.GetValue(Keys.USE_UNITY_ID, Defaults.USE_UNITY_ID);
				m_MessagingEnabled					= jn.GetValue(Keys.MESSAGING_ENABLED, Defaults.MESSAGING_ENABLED);
				m_ABTestDetailsEnabled				= jn.GetValue(Keys.ABTEST_DETAILS_ENABLED, Defaults.ABTEST_DETAILS_ENABLED);
				m_ConversationsEnabled				= jn.GetValue(Keys.CONVERSATIONS_ENABLED, Defaults.CONVERSATIONS_ENABLED);
				m_Enabled							= jn.GetValue(Keys.ENABLED, Defaults.ENABLED);
				m_EnabledCountryCodes				= jn.GetValue(Keys.ENABLED_COUNTRY_CODES, Defaults.ENABLED_COUNTRY_CODES);
				m_ResourceVersion					= jn.GetValue(Keys.RESOURCE_VERSION, Defaults.RESOURCE_VERSION);
				m_Environment						= jn.GetValue(Keys.ENVIRONMENT, Defaults.ENVIRONMENT);
				m_TelemetryEnabled					= jn.GetValue(Keys.TELEMETRY_ENABLED, Defaults.TELEMETRY_ENABLED);
			}
		}

		/// <summary>
		/// The match is a case-insensitive substring search. With codes "GB,US", "us" returns true,
		/// and "ALL" anywhere in the list enables every country. A null or empty list returns
		/// false, even for a listed country. An empty countryCode matches at index 0 and returns
		/// true.
		/// </summary>
		public bool IsCountryEnabled(string countryCode)
		{
			var isEnabled = false;
			var enabledCountryCodes = m_EnabledCountryCodes;
			if(!string.IsNullOrEmpty(enabledCountryCodes))
			{
				// Current-culture comparison, so the result follows the device's culture rules.
				var comparisonType = System.StringComparison.CurrentCultureIgnoreCase;
				isEnabled = enabledCountryCodes.IndexOf(countryCode, comparisonType) >= 0
					|| enabledCountryCodes.IndexOf("ALL", comparisonType) >= 0;
			}
			return isEnabled;
		}

		// Keys and default values for serialized data
		private class Keys
		{
			public	const	string	APP_ID = "AppId";
			public	const	string	APP_KEY = "AppKey";
			public	const	string	PUSH_NOTIFICATION_ENABLED = "PushNotificationEnabled";
			public	const	string	AUTO_DOWNLOAD_CAMPAIGNS_AND_RESOURCES = "AutoDownloadCampaignsAndResources";
			public	const	string	LANDANO_AUTO_DOWNLOAD_FREQUENCY = "LandanoAutoDownloadFrequency";
			public	const	string	LANDANO_AUTO_DOWNLOAD_RESOURCES = "LandanoAutoDownloadResources";
			public	const	string	LANDANO_AUTO_DOWNLOAD_REFRESH_USER_PROPERTIES = "LandanoAutoDownloadRefreshUserProperties";
			public	const	string	USE_UNITY_ID = "UseUnityId";
			public	const	string	MESSAGING_ENABLED = "MessagingEnabled";
			public	const	string	CONVERSATIONS_ENABLED = "ConversationsEnabled";
			public	const	string	ABTEST_DETAILS_ENABLED = "ABTestDetailsEnabled";
			public	const	string	ENABLED = "Enabled";
			public	const	string	ENABLED_COUNTRY_CODES = "EnabledCountryCodes";
			public	const	string	RESOURCE_VERSION = "ResourceVersion";
			public	const	string	TELEMETRY_ENABLED = "TelemetryEnabled";
			public	const	string	ENVIRONMENT = "Environment";
		}

		/// <summary>
		/// Fallbacks used when a key is absent. With ENABLED false, Swrve stays disabled unless the
		/// file turns it on.
		/// </summary>
		private class Defaults
		{
			public	const				int		APP_ID										= 0;
			public	const				string	APP_KEY										= "";

			public	const				bool	PUSH_NOTIFICATION_ENABLED					= false;
			public	const				bool	AUTO_DOWNLOAD_CAMPAIGNS_AND_RESOURCES		= false;
			/// <summary>
			/// Used when the file omits LandanoAutoDownloadFrequency.
			/// </summary>
			public	const				float		LANDANO_AUTO_DOWNLOAD_FREQUENCY					= 120;
			public	const				bool	LANDANO_AUTO_DOWNLOAD_RESOURCES				= false;
			public	const				bool	LANDANO_AUTO_DOWNLOAD_REFRESH_USER_PROPERTIES	= false;
			/// <summary>
			/// Defaults to true, although the field is false before any load.
			/// </summary>
			public	const				bool	USE_UNITY_ID								= true;
			public	const				bool	MESSAGING_ENABLED							= false;
			public	const				bool	CONVERSATIONS_ENABLED						= false;
			public	const				bool	ABTEST_DETAILS_ENABLED						= true;
			public	const				bool	ENABLED										= false;
			/// <summary>
			/// An empty list makes IsCountryEnabled return false for every country.
			/// </summary>
			public	const				string	ENABLED_COUNTRY_CODES						= "";
			public	const				string	RESOURCE_VERSION							= "";
			public	const				bool	TELEMETRY_ENABLED							= false;
			public	const				string	ENVIRONMENT									= "";
		}
    }
}
