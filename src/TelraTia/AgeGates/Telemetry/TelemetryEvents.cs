/*
 * Sends one result event per age gate, with the context prefixed to the name. Context "Settings"
 * gives "Settings.AgeGate.Result". A null location or firing location is sent as an empty string,
 * and the enums and count are sent as text.
 */
using System.Collections.Generic;
using TelraTia.Telemetry;

namespace TelraTia.AgeGates.Telemetry
{
	public static class TelemetryEvents
	{
		private const string RESULT_EVENT_NAME = "{0}.AgeGate.Result";

		/// <summary>
		/// Logs "&lt;context&gt;.AgeGate.Result" with the gate's type, result and failed attempts.
		/// </summary>
		public static void LogResult(string contextName, string location, AgeGate.eChallengeType challengeType, AgeGate.eResult result, int failedAttempts, string firingLocation)
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>{
				{ "location", location ?? string.Empty },
				{ "firingLocation", firingLocation ?? string.Empty },
				{ "type", challengeType.ToString() },
				{ "result", result.ToString() },
				{ "failedAttempts", failedAttempts.ToString() }
			};
			LandanoTelemetry.LogEvent(string.Format(RESULT_EVENT_NAME, contextName), parameters, false);
		}
	}
}
