using UnityEngine;
using UnityEngine.UI;

namespace TelraTia.BelnoTra
{
	/// <summary>
	/// A text shown either as given or, when it has a localization key, as LocalizationManager's
	/// text for that key. Setting the text directly drops the key.
	/// </summary>
	public class BUIText : Text
	{
		[SerializeField]
		private string m_LocalizationKey;

		public string LocalizationKey
		{
			get
			{
				return m_LocalizationKey;
			}
			set
			{
				m_LocalizationKey = value;
				Localize();
			}
		}

		public string Value
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		public override string text
		{
			get
			{
				return base.text;
			}
			set
			{
				m_LocalizationKey = null;
				base.text = value;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			Localize();
		}

		public void Localize()
		{
			if (!string.IsNullOrEmpty(m_LocalizationKey))
			{
				base.text = LocalizationManager.Instance.GetLocalizedString(m_LocalizationKey);
			}
		}
	}
}
