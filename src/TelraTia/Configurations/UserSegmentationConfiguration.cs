using System.Collections;
using TelraTia.Extensions;
using TelraTia.JsonUtilities;

namespace TelraTia.Configurations
{
	/// <summary>
	/// Maps a store currency code to the user segmentation group ID: {"Groups": {"USD": "A", ...}}.
	/// </summary>
	public class UserSegmentationConfiguration : SwrveDynamicConfiguration
	{
		private const string CONFIG_FILENAME = "UserSegmentation";
		private const string GROUPS_KEY = "Groups";

		private Hashtable m_Groups = new Hashtable();

		protected override string Key
		{
			get { return CONFIG_FILENAME; }
		}

		public string GetGroupID(string currencyCode)
		{
			return string.IsNullOrEmpty(currencyCode) ? string.Empty : m_Groups.GetValue(currencyCode, string.Empty);
		}

		protected override void LoadFromJsonFile(JSONFile jsonFile)
		{
			m_Groups = jsonFile.Values.GetValue(GROUPS_KEY, new Hashtable());
		}
	}
}
