/*
 * Holds the static tables that LanguageData's culture lookups read. GetLanguageCode splits a
 * culture name on these delimiters and keeps the first node, or the first two joined by '_' when
 * there are three or more nodes. That code is then looked up in the two language maps.
 * GetRegionCode takes the last node and passes it through the override map. A code missing from a
 * map falls back: GetSystemLanguage returns Unknown and GetLanguageName returns the culture name
 * unchanged.
 */
using Landano.Localization;
using System.Collections.Generic;

namespace TelraTia.Settings.Languages
{
	/// <summary>
	/// Language data.
	/// </summary>
	public partial class LanguageData
	{
		#region Lookup Tables

		/// <summary>
		/// Keys are upper case and the default dictionary comparer is case-sensitive, so only an
		/// exactly matching code hits. For example, "ZH-HANS-CN" becomes "ZH_HANS" and maps to
		/// ChineseSimplified, while "ZH-CN" becomes "ZH" and maps to Chinese. The empty key catches
		/// null or empty culture names, since GetLanguageCode returns an empty string for them.
		/// </summary>
		private static readonly IDictionary<string, SystemLanguage> LANGUAGE_CODE_TO_SYSTEM_LANGUAGE_MAP = new Dictionary<string, SystemLanguage> {
			{ string.Empty, SystemLanguage.Unknown },
			{ "AF",         SystemLanguage.Afrikaans },
			{ "AR",         SystemLanguage.Arabic },
			{ "BE",         SystemLanguage.Belarusian },
			{ "BG",         SystemLanguage.Bulgarian },
			{ "CA",         SystemLanguage.Catalan },
			{ "CS",         SystemLanguage.Czech },
			{ "DA",         SystemLanguage.Danish },
			{ "DE",         SystemLanguage.German },
			{ "EL",         SystemLanguage.Greek },
			{ "EN",         SystemLanguage.English },
			{ "ES",         SystemLanguage.Spanish },
			{ "ET",         SystemLanguage.Estonian },
			{ "EU",         SystemLanguage.Basque },
			{ "FI",         SystemLanguage.Finnish },
			{ "FO",         SystemLanguage.Faroese },
			{ "FR",         SystemLanguage.French },
			{ "HE",         SystemLanguage.Hebrew },
			{ "HI",         SystemLanguage.Hindi },
			{ "HR",         SystemLanguage.SerboCroatian },
			{ "HU",         SystemLanguage.Hugarian },
			{ "ID",         SystemLanguage.Indonesian },
			{ "IS",         SystemLanguage.Icelandic },
			{ "IT",         SystemLanguage.Italian },
			{ "JA",         SystemLanguage.Japanese },
			{ "KO",         SystemLanguage.Korean },
			{ "LT",         SystemLanguage.Lithuanian },
			{ "LV",         SystemLanguage.Latvian },
			{ "MS",         SystemLanguage.Malay },
			{ "NB",         SystemLanguage.Norwegian },
			{ "NL",         SystemLanguage.Dutch },
			{ "PL",         SystemLanguage.Polish },
			{ "PT",         SystemLanguage.Portuguese },
			{ "RO",         SystemLanguage.Romanian },
			{ "RU",         SystemLanguage.Russian },
			{ "SK",         SystemLanguage.Slovak },
			{ "SL",         SystemLanguage.Slovenian },
			{ "SV",         SystemLanguage.Swedish },
			{ "TH",         SystemLanguage.Thai },
			{ "TR",         SystemLanguage.Turkish },
			{ "UK",         SystemLanguage.Ukrainian },
			{ "VI",         SystemLanguage.Vietnamese },
			{ "ZH",         SystemLanguage.Chinese },
			{ "ZH_HANS",    SystemLanguage.ChineseSimplified },
			{ "ZH_HANT",    SystemLanguage.ChineseTraditional },
		};

		/// <summary>
		/// Values are localization keys handed to GetLocalizedString, not display text. The empty
		/// entry's "Unknown" is likewise passed as a key. ZH and ZH_HANS share one name entry,
		/// while ZH_HANT has its own. Keeping the key set equal to the system-language map keeps
		/// name and language lookups in agreement.
		/// </summary>
		private static readonly IDictionary<string, string> LANGUAGE_CODE_TO_LANGUAGE_NAME_MAP = new Dictionary<string, string> {
			{ string.Empty, "Unknown" },
			{ "AF",         "LANGUAGE_NAME_AF" },
			{ "AR",         "LANGUAGE_NAME_AR" },
			{ "BE",         "LANGUAGE_NAME_BE" },
			{ "BG",         "LANGUAGE_NAME_BG" },
			{ "CA",         "LANGUAGE_NAME_CA" },
			{ "CS",         "LANGUAGE_NAME_CS" },
			{ "DA",         "LANGUAGE_NAME_DA" },
			{ "DE",         "LANGUAGE_NAME_DE" },
			{ "EL",         "LANGUAGE_NAME_EL" },
			{ "EN",         "LANGUAGE_NAME_EN" },
			{ "ES",         "LANGUAGE_NAME_ES" },
			{ "ET",         "LANGUAGE_NAME_ET" },
			{ "EU",         "LANGUAGE_NAME_EU" },
			{ "FI",         "LANGUAGE_NAME_FI" },
			{ "FO",         "LANGUAGE_NAME_FO" },
			{ "FR",         "LANGUAGE_NAME_FR" },
			{ "HE",         "LANGUAGE_NAME_HE" },
			{ "HI",         "LANGUAGE_NAME_HI" },
			{ "HR",         "LANGUAGE_NAME_HR" },
			{ "HU",         "LANGUAGE_NAME_HU" },
			{ "ID",         "LANGUAGE_NAME_ID" },
			{ "IS",         "LANGUAGE_NAME_IS" },
			{ "IT",         "LANGUAGE_NAME_IT" },
			{ "JA",         "LANGUAGE_NAME_JA" },
			{ "KO",         "LANGUAGE_NAME_KO" },
			{ "LT",         "LANGUAGE_NAME_LT" },
			{ "LV",         "LANGUAGE_NAME_LV" },
			{ "MS",         "LANGUAGE_NAME_MS" },
			{ "NB",         "LANGUAGE_NAME_NB" },
			{ "NL",         "LANGUAGE_NAME_NL" },
			{ "PL",         "LANGUAGE_NAME_PL" },
			{ "PT",         "LANGUAGE_NAME_PT" },
			{ "RO",         "LANGUAGE_NAME_RO" },
			{ "RU",         "LANGUAGE_NAME_RU" },
			{ "SK",         "LANGUAGE_NAME_SK" },
			{ "SL",         "LANGUAGE_NAME_SL" },
			{ "SV",         "LANGUAGE_NAME_SV" },
			{ "TH",         "LANGUAGE_NAME_TH" },
			{ "TR",         "LANGUAGE_NAME_TR" },
			{ "UK",         "LANGUAGE_NAME_UK" },
			{ "VI",         "LANGUAGE_NAME_VI" },
			{ "ZH",         "LANGUAGE_NAME_ZH" },
			{ "ZH_HANS",    "LANGUAGE_NAME_ZH" },
			{ "ZH_HANT",    "LANGUAGE_NAME_ZH_HANT" },
		};

		/// <summary>
		/// Applied only to the final node that GetRegionCode extracts, so "FR-FR" yields "EU". A
		/// single-node name gives an empty region, which no entry matches.
		/// </summary>
		private static readonly IDictionary<string, string> REGION_CODE_OVERRIDES = new Dictionary<string, string>
		{
			{ "FR", "EU" },
		};

		#endregion Lookup Tables

		#region Member Variables

		/// <summary>
		/// Either separator produces the same nodes, so "PT-BR" and "PT_BR" are treated alike.
		/// Empty entries are kept, so "EN--US" has three nodes and gives the language code "EN_".
		/// </summary>
		private static readonly char[] CULTURE_NAME_DELIMITERS = { '-', '_' };

		#endregion Member Variables
	}
}
