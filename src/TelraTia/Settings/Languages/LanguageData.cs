using Landano.Localization;
using UnityEngine;

using Debug = Quaremex;
using SystemLanguage = Landano.Localization.SystemLanguage;

namespace TelraTia.Settings.Languages
{
	/// <summary>
	/// Language data.
	/// </summary>
	[System.Serializable]
	public partial class LanguageData
	{
		/// <summary>
		/// Unity serializes these fields so each entry can be set in the Inspector. The lookup
		/// tables live in the other part of this partial class.
		/// </summary>
		[SerializeField]
		private LocalizationManager.eSpecialLanguageCode m_SpecialLanguageCode;

		[SerializeField]
		private Font m_Font;

		[SerializeField]
		private SystemLanguage m_Language;

		[SerializeField]
		private float m_VerticalFontOffset;

		[SerializeField]
		private string m_RegionCode;

		[SerializeField]
		private string m_DisplayName;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LanguageData"/> class.
		/// </summary>
		public LanguageData()
		{
		}

		#endregion Constructors

		#region Member Accessors

		/// <summary>
		/// Gets or sets the special language code.
		/// </summary>
		public LocalizationManager.eSpecialLanguageCode SpecialLanguageCode
		{
			get
			{
				return m_SpecialLanguageCode;
			}
			set
			{
				m_SpecialLanguageCode = value;
			}
		}

		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		public Font Font
		{
			get
			{
				return m_Font;
			}
			set
			{
				m_Font = value;
			}
		}

		/// <summary>
		/// Gets or sets the language.
		/// </summary>
		public SystemLanguage Language
		{
			get
			{
				return m_Language;
			}
			set
			{
				m_Language = value;
			}
		}

		/// <summary>
		/// Gets or sets the vertical font offset.
		/// </summary>
		public float VerticalFontOffset
		{
			get
			{
				return m_VerticalFontOffset;
			}
			set
			{
				m_VerticalFontOffset = value;
			}
		}

		/// <summary>
		/// Gets or sets the language name.
		/// </summary>
		public string DisplayName
		{
			get
			{
				return m_DisplayName;
			}
			set
			{
				m_DisplayName = value;
			}
		}

		/// <summary>
		/// Gets or sets the region code.
		/// </summary>
		public string RegionCode
		{
			get
			{
				return m_RegionCode;
			}
			set
			{
				m_RegionCode = value;
			}
		}

		#endregion Member Accessors

		#region Public Static Functions

		/// <summary>
		/// Gets the language code.
		/// </summary>
		/// <returns>The language code.</returns>
		public static string GetLanguageCode(string cultureName)
		{
			// The name is split on '-' or '_'. Three or more parts keep language and script, so
			// "ZH-HANS-CN" gives "ZH_HANS". Two parts keep only the language, so "EN-US" gives
			// "EN". Case is kept, and the maps use the default case-sensitive comparer, so only
			// upper-case input matches a key.
			var languageCode = string.Empty;

			if (!string.IsNullOrEmpty(cultureName))
			{
				var nodes = cultureName.Split(CULTURE_NAME_DELIMITERS);

				if (nodes.Length >= 1)
				{
					if (nodes.Length >= 3)
					{
						languageCode = nodes[0] + '_' + nodes[1];
					}
					else
					{
						languageCode = nodes[0];
					}
				}
			}

			return languageCode;
		}

		/// <summary>
		/// Gets the region code.
		/// </summary>
		/// <returns>The region code.</returns>
		public static string GetRegionCode(string cultureName)
		{
			var regionCode = string.Empty;

			if (!string.IsNullOrEmpty(cultureName))
			{
				var nodes = cultureName.Split(CULTURE_NAME_DELIMITERS);

				// A single part has no region, so "EN" gives an empty code. Otherwise the last
				// part is taken, so "ZH-HANS-CN" gives "CN".
				if (nodes.Length > 1)
				{
					regionCode = nodes[nodes.Length - 1];
				}
			}

			// Overrides apply after extraction: "FR-FR" gives "FR", then "EU".
			if (REGION_CODE_OVERRIDES.ContainsKey(regionCode))
				regionCode = REGION_CODE_OVERRIDES[regionCode];

			return regionCode;
		}

		/// <summary>
		/// Gets the name of the language.
		/// </summary>
		/// <returns>The language name.</returns>
		public static string GetLanguageName(string cultureName)
		{
			// When the code is not mapped, the raw culture name is returned. Null or empty input
			// goes through the empty-key row instead.
			var languageName = cultureName;
			var languageCode = GetLanguageCode(cultureName);

			if (LANGUAGE_CODE_TO_LANGUAGE_NAME_MAP.ContainsKey(languageCode))
			{
				var languageEntry = LANGUAGE_CODE_TO_LANGUAGE_NAME_MAP[languageCode];
				languageName = LocalizationManager.Instance.GetLocalizedString(languageEntry);
			}

			return languageName;
		}

		/// <summary>
		/// Gets the system language.
		/// </summary>
		/// <returns>The system language.</returns>
		public static SystemLanguage GetSystemLanguage(string cultureName)
		{
			// Null, empty and unmapped names all give SystemLanguage.Unknown.
			var systemLanguage = SystemLanguage.Unknown;
			var languageCode = GetLanguageCode(cultureName);

			if (LANGUAGE_CODE_TO_SYSTEM_LANGUAGE_MAP.ContainsKey(languageCode))
				systemLanguage = LANGUAGE_CODE_TO_SYSTEM_LANGUAGE_MAP[languageCode];

			return systemLanguage;
		}

		#endregion Public Static Functions
	}
}
