/*
 * Puts the challenge type, the leaving-note flag and its own OnClosed into flow parameters. It
 * then triggers the age gate popup action with additive loading, so the current scene stays
 * loaded. When the view reports that it has closed, OnClosed passes the result on.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace TelraTia.AgeGates
{
	/// <summary>
	/// Opens the age gate view and hands its result to Closed, and to Succeeded on success.
	/// </summary>
	public class AgeGateBuilder
	{
		private const string AGE_GATE_ACTION = "GO_TO_AGE_GATE_POPUP";

		public AgeGate.eChallengeType ChallengeType { get; set; }
		public bool ShowLeavingAgeGate { get; set; }

		public Action<AgeGate.eResult> Closed { get; set; }
		public Action Succeeded { get; set; }

		public void ShowAgeGate()
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add(AgeGateView.FlowParameterKeys.CHALLENGE_TYPE, ChallengeType);
			parameters.Add(AgeGateView.FlowParameterKeys.SHOW_LEAVING_NOTE, ShowLeavingAgeGate);
			// The cast turns the method group into a typed delegate. Without it, the method could
			// not be stored as an object value.
			parameters.Add(AgeGateView.FlowParameterKeys.Actions.CLOSED, (Action<AgeGate.eResult>)OnClosed);

			SingletonComponent<FlowManager>.Instance.TriggerAction(AGE_GATE_ACTION, parameters, null, LoadSceneMode.Additive);
		}

		private void OnClosed(AgeGate.eResult result)
		{
			if (Closed != null)
			{
				Closed(result);
			}
			// Closed runs for every result first; Succeeded runs after it, and only on SUCCESS.
			if (result == AgeGate.eResult.SUCCESS && Succeeded != null)
			{
				Succeeded();
			}
		}
	}
}
