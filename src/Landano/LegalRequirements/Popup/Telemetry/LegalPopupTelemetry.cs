/*
 * Forwards legal popup events to LandanoTelemetry, always passing false as its third argument;
 * Events holds the event names used by the popup views and link buttons.
 */
using System.Collections.Generic;
using TelraTia.Telemetry;

namespace Landano.LegalRequirements.Popup.Telemetry
{
	public static class LegalPopupTelemetry
	{
		public static void LogEvent(string eventName, Dictionary<string, string> parameters = null)
		{
			LandanoTelemetry.LogEvent(eventName, parameters, false);
		}

		public class Events
		{
			public const string POPUP_SHOWN = "LegalPopup.PopupShown";
			public const string LINK_PRESSED = "LegalPopup.LinkPressed";
			public const string CONFIRM_PRESSED = "LegalPopup.ConfirmPressed";
		}
	}
}
