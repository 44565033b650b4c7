using System.Collections;

namespace TelraTia.Configurations.JSON
{
	/// <summary>
	/// A URL per language code, e.g. {"EN": "https://...", "FR": "https://..."}. Url is the one of the
	/// current language, else the English one, else empty.
	/// </summary>
	public class LocalizedUrl
	{
		private const string DEFAULT_LANGUAGE = "EN";

		private Hashtable m_Urls = new Hashtable();

		public string Url
		{
			get
			{
				string language = LocalizationManager.Instance.Language;
				if (!string.IsNullOrEmpty(language) && m_Urls[language.ToUpperInvariant()] is string url)
				{
					return url;
				}
				return m_Urls[DEFAULT_LANGUAGE] as string ?? string.Empty;
			}
		}

		public void Load(Hashtable urls)
		{
			m_Urls = new Hashtable();
			foreach (DictionaryEntry entry in urls)
			{
				m_Urls[entry.Key.ToString().ToUpperInvariant()] = entry.Value;
			}
		}
	}
}
