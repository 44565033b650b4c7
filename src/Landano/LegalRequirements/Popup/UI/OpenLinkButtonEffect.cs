/*
 * Button effect for a legal link: on press it logs LINK_PRESSED with the label's displayed text
 * under the Link parameter, then opens m_URL in the native web view. LegalLink.Setup overwrites
 * the serialized URL with the configured one.
 */
using System.Collections.Generic;
using Landano.LegalRequirements.Popup.Telemetry;
using TelraTia.BelnoTra;
using TelraTia.NativeUtilities.NativeWebView;
using UnityEngine;
using UnityEngine.UI;

namespace Landano.LegalRequirements.Popup.UI
{
	#pragma warning disable 0649
	public class OpenLinkButtonEffect : BUIButtonEffect
	{
		private const string LINK_PRESSED_PARAM = "Link";

		[SerializeField] private string m_URL = default;
		[SerializeField] private BUIText m_Text = default;

		public string URL { get { return m_URL; } set { m_URL = value; } }

		protected override void OnButtonPressed(IBUIButton button)
		{
			string text = m_Text.text;
			var parameters = new Dictionary<string, string>();
			parameters.Add(LINK_PRESSED_PARAM, text);
			LegalPopupTelemetry.LogEvent(LegalPopupTelemetry.Events.LINK_PRESSED, parameters);

			SingletonComponent<NativeWebViewManager>.Instance.OpenNativeWebView(m_URL);
		}
	}
}
