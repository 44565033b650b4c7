/*
 * Holds the legal popup settings, read from the JSON config exposed under the LegalPopup key.
 * LoadFromJsonFile copies each field from the parsed table, falling back to the Defaults values
 * for missing keys. It also turns the Links array into PopupItem entries, each with a text key and
 * a LocalizedUrl. The popup flow reads the result through the read-only properties: LegalView uses
 * them to decide whether to show the popup, and LegalPromptView uses them to build the link rows.
 */
using System.Collections;
using System.Collections.Generic;
using TelraTia.Configurations.JSON;
using TelraTia.Configurations;
using TelraTia.Extensions;
using TelraTia.JsonUtilities;
using UnityEngine;

namespace Landano.LegalRequirements.Popup
{
	public class LegalPopupConfiguration : SwrveDynamicConfiguration
	{
		#region Constants

		private const string CONFIG_FILENAME = "LegalPopup";

		#endregion

		#region Static Definitions

		/// <summary>
		/// JSON field names looked up in the loaded table; they must match the config file's
		/// spelling exactly or the default is used.
		/// </summary>
		private static class Keys
		{
			public const string ENABLED = "Enabled";
			public const string TITLE_KEY = "TitleKey";
			public const string MESSAGE_KEY = "MessageKey";
			public const string LINKS = "Links";
			public const string BUTTONS = "Buttons";
			public const string HEADER_IMAGES = "HeaderImages";
			public const string FOOTER_IMAGES = "FooterImages";
			public const string SHOW_ESRB = "ShowESRB";
			public const string SHOW_CLOSE_BUTTON = "ShowCloseButton";

			/// <summary>
			/// When true on an internal device, LegalView shows the popup even if its other show
			/// conditions fail.
			/// </summary>
			public const string INTERNAL_FORCE_SHOW = "InternalForceShow";
		}

		private static class Defaults
		{
			public const bool ENABLED = false;
			public const string TITLE_KEY = "";
			public const string MESSAGE_KEY = "";
			public const bool SHOW_ESRB = false;
			public const bool SHOW_CLOSE_BUTTON = false;

			public const bool INTERNAL_FORCE_SHOW = false;
		}

		#endregion

		#region Fields

		private bool m_Enabled;
		private string m_TitleKey;
		private string m_MessageKey;
		private List<PopupItem> m_Links;
		private bool m_ShowESRB;
		private bool m_ShowCloseButton;

		private bool m_InternalForceShow;

		#endregion

		#region Properties

		protected override string Key => CONFIG_FILENAME;

		public bool Enabled => m_Enabled;
		public string TitleKey => m_TitleKey;
		public string MessageKey => m_MessageKey;
		public List<PopupItem> Links => m_Links;
		public bool DidUpdateFromServer => true;
		public bool ShowESRB => m_ShowESRB;
		public bool ShowCloseButton => m_ShowCloseButton;
		public bool InternalForceShow => m_InternalForceShow;

		#endregion

		#region Loading & Unloading

		protected override void LoadFromJsonFile(JSONFile jsonFile)
		{
			// A missing or empty file leaves every field as it was, so Links stays null unless an
			// earlier load set it.
			if (jsonFile != null && jsonFile.Values.Count > 0)
			{
				var data = jsonFile.Values;
				if (data != null)
				{
					m_Enabled = data.GetValue(Keys.ENABLED, Defaults.ENABLED);
					m_TitleKey = data.GetValue(Keys.TITLE_KEY, Defaults.TITLE_KEY);
					m_MessageKey = data.GetValue(Keys.MESSAGE_KEY, Defaults.MESSAGE_KEY);
					
					m_ShowESRB = data.GetValue(Keys.SHOW_ESRB, Defaults.SHOW_ESRB);
					m_ShowCloseButton = data.GetValue(Keys.SHOW_CLOSE_BUTTON, Defaults.SHOW_CLOSE_BUTTON);

					m_InternalForceShow = data.GetValue(Keys.INTERNAL_FORCE_SHOW, Defaults.INTERNAL_FORCE_SHOW);

					// A missing Links key or a non-array value yields null here, which LoadItems
					// turns into an empty list.
					m_Links = LoadItems(data[Keys.LINKS] as ArrayList);
				}
			}
		}

		/// <summary>
		/// Entries that are not Hashtables are skipped, so an array of [{...}, "x", {...}] gives
		/// two items.
		/// </summary>
		private static List<PopupItem> LoadItems(ArrayList arrayList)
		{
			List<PopupItem> items = new List<PopupItem>();
			if (arrayList != null)
			{
				for (int i = 0; i < arrayList.Count; i++)
				{
					Hashtable ht = arrayList[i] as Hashtable;
					if (ht != null)
					{
						PopupItem item = new PopupItem(ht);
						items.Add(item);
					}
				}
			}
			return items;
		}

		#endregion

		#region Data Structures

		public struct PopupItem
		{
			private readonly string m_Text;
			private readonly LocalizedUrl m_UrlMap;

			/// <summary>
			/// The LocalizedUrl is created even without a URL table, so UrlMap is never null; Text
			/// falls back to the empty string.
			/// </summary>
			public PopupItem(Hashtable ht)
			{
				m_Text = ht.GetValue("Text", string.Empty);
				var urlTable = ht.GetValue<Hashtable>("URL", null);
				m_UrlMap = new LocalizedUrl();
				if (urlTable != null)
				{
					m_UrlMap.Load(urlTable);
				}
			}

			public string TextKey => m_Text;
			public LocalizedUrl UrlMap => m_UrlMap;
		}

		#endregion
	}
}
