/*
 * Drives an age gate screen inside a flow of views. OnViewLoaded copies the flow parameters into
 * the AgeGate component and the UI, reseeds Unity's random generator, sends an open telemetry
 * event, and only then subscribes to the gate's result and the UI's close button. A result or a
 * close press becomes a flow action, SUCCESS or CLOSE. CloseView later unsubscribes, notifies an
 * optional GameObject, logs close telemetry and hands the stored result to the caller's callback.
 * Multi-touch is turned off in Awake and restored on close, and the random state saved on load is
 * put back in OnViewClosed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Landano.Advertisements;
using TelraTia.AgeGates.Telemetry;
using TelraTia.AgeGates.UI;
using TelraTia.BelnoTra.Views;
using TelraTia.Telemetry;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelraTia.AgeGates
{
	/// <summary>
	/// Representation of the Age Gate in the UI views.
	/// </summary>
	public class AgeGateView : BUIView
	{
		/// <summary>
		/// Action names handed to the flow manager when the gate finishes: SUCCESS only for a
		/// successful result, CLOSE for every other result and for the close button.
		/// </summary>
		public static class FlowActionKeys
		{
			public const string CLOSE = "CLOSE";
			public const string SUCCESS = "SUCCESS";
		}

		/// <summary>
		/// Keys read from the view's flow parameters; each inline comment gives the type the stored
		/// value is expected to have.
		/// </summary>
		public static class FlowParameterKeys
		{
			public const string AGE_GATE_FIRING_LOCATION = "AGE_GATE_FIRING_LOCATION";     // STRING -- location that triggered the age gate
			public const string CHALLENGE_PARAMETERS =
				"CHALLENGE_PARAMETERS";     // DICTIONARY<string, object> -- parameters passed on to the challenge, if any
			public const string CHALLENGE_TYPE = "CHALLENGE_TYPE";     // eChallengeType -- The challenge type to load
			public const string LOCATION = "LOCATION";     // STRING -- The name of the location where the age gate is being opened
			public const string MAX_ATTEMPTS = "MAX_ATTEMPTS";     // INT -- How many attempts before sending a rejection result
			public const string PARAMETER = "PARAMETER";     // OBJECT -- pass parameters destined to CLOSED_ACTION parameters
			public const string RESULT = "RESULT";     // eResult -- Age Gate result; passed with trigger success/fail/close
			public const string SAVE_BIRTHYEAR = "SAVE_BIRTHYEAR";     // BOOL -- Indicates if age response should be saved for ad network
			public const string SHOW_CHALLENGE_MESSAGE = "SHOW_CHALLENGE_MESSAGE";     // BOOL -- Show/Hide the prompt challenge UI object
			public const string SHOW_TITLE = "SHOW_TITLE";     // BOOL -- Show/Hide the title challenge UI object
			public const string SHOW_CLOSE_BUTTON = "SHOW_CLOSE_MESSAGE";     // BOOL -- Show/Hide the close button UI object
			public const string SHOW_RESULT_MESSAGE = "SHOW_RESULT_MESSAGE";     // BOOL -- Show/Hide the result UI Object
			public const string SHOW_LEAVING_NOTE = "SHOW_LEAVING_NOTE";     // BOOL -- Show/Hide the "You will be leaving the app" disclaimer
			public const string FULL_SCREEN_CLOSE_BUTTON = "FULL_SCREEN_CLOSE_BUTTON";     // BOOL -- Enable the close button to span the full viewport
			public const string STYLE = "STYLE";
			public static class Actions
			{
				public const string CLOSED = "CLOSED_ACTION";     // Action<string> -- Called when the age gate closes
			}
			public static class Text
			{
				public const string TITLE = "TITLE";     // Actual title text instead of using the Key value of TITLE_KEY
			}
		}

		public enum eAgeGateResult
		{
			SUCCESS,
			FAILED,
			CANCELLED
		}

		private static class Messages
		{
			/// <summary>
			/// Method name sent through SendMessage to the GameObject passed under PARAMETER when
			/// the view closes.
			/// </summary>
			public const string CLOSED = "OnAgeGateClosed";
		}

		private const string DEBUG_TAG = "AgeGate";
		private const string TELEMETRY_USER_PROPERTY_AGE_GATE_SUCCESS = "{0}_AgeGateSuccess";
		private const string AGE_GATE_SUCCESSES_SAVE_KEY = "AGE_GATE_SUCCESSES";
		[Header("Age Gate View")]
		[SerializeField]
		protected AgeGate m_AgeGate = null;
		[SerializeField]
		protected IAgeGateViewUI m_UI = null;

        private Action<AgeGate.eResult> m_Closed = null;
		/// <summary>
		/// Starts as CANCELLED, so closing without any result from the gate, for example by the
		/// close button, is reported as a cancel both to telemetry and to the closed callback.
		/// </summary>
		private AgeGate.eResult m_Result = AgeGate.eResult.CANCELLED;
        private object m_ViewLoadedParameters = null;
		/// <summary>
		/// Upper-cased firing location. It stays empty when the parameter is absent, which drops
		/// the location prefix from the open event and skips the per-location success counter.
		/// </summary>
		private string m_FiringLocation = string.Empty;
		private string m_Location = null;
        /// <summary>
        /// Multi-touch setting in force before the gate opened, put back at the end of CloseView.
        /// </summary>
        private bool m_InputMultitouchEnabledValue = false;
		/// <summary>
		/// Per-location success counts. Each entry is reloaded from save data before it is
		/// incremented, so this table only mirrors the persisted values.
		/// </summary>
		private Hashtable m_AgeGateSuccessesTracker = new Hashtable();
		/// <summary>
		/// Global Unity random state captured on load and restored after close, so the time-based
		/// reseed does not disturb random sequences used elsewhere.
		/// </summary>
		private UnityEngine.Random.State m_RandomState;
		/////////////////////////////////////////////////////////////////////////
		//AGE GATE UI SETUP
		protected override void Awake()
		{
			base.Awake();
			// The UI is looked up among children, inactive ones included, and replaces whatever
			// was serialized into m_UI.
			m_UI = GetComponentInChildren<IAgeGateViewUI>(true);
            // Disable multi-touch while the age gate is open
            m_InputMultitouchEnabledValue = Input.multiTouchEnabled;
            Input.multiTouchEnabled = false;
            // Touches already in progress are cancelled, so no gesture started before the gate
            // opened can reach it.
            TouchManager.Instance.CancelAllTouches();
        }

		public override void CloseView(Dictionary<string, object> parameters)
		{
			// Unsubscribing first keeps a late result or button press from triggering another flow
			// action while the view is closing.
			UnregisterDelegates();
            if (m_Parameters.ContainsKey(FlowParameterKeys.PARAMETER)) {
                GameObject go = m_Parameters[FlowParameterKeys.PARAMETER] as GameObject;
                if (go != null) {
                    string action = parameters["ACTION"] as string;
                    // The action name from the close parameters is forwarded to the GameObject
                    // given under PARAMETER; a PARAMETER value of any other type is ignored.
                    go.SendMessage(Messages.CLOSED, action);
                }
            }
            base.CloseView(parameters);
			// A close that never went through OnAgeGateResultReceived leaves the result at
			// CANCELLED, so its result telemetry is written here instead.
			if (m_Result == AgeGate.eResult.CANCELLED) {
				LogResultTelemetry();
			}
			SendTelemetryAgeGateClose();
			// The caller's callback receives the final stored result only after all telemetry has
			// been sent.
			m_Closed?.Invoke(m_Result);
            Input.multiTouchEnabled = m_InputMultitouchEnabledValue;
        }

		public override void OnViewLoaded(Dictionary<string, object> parameters)
		{
			base.OnViewLoaded(parameters);
			// Backup must come before the reseed. Swapped, the saved state would be the reseeded
			// one, and RestoreRandomState would not bring back the earlier sequence.
			BackupRandomState();
			ReseedRandom();
            // The callback and PARAMETER are read even when parameters is null. Each optional
            // setting below is applied only when its key is present, so absent keys leave the
            // component and UI defaults untouched.
            this.m_Closed = GetParameterValue<Action<AgeGate.eResult>>(FlowParameterKeys.Actions.CLOSED);
            this.m_Location = FromViewKey;
            this.m_ViewLoadedParameters = GetParameterValue<object>(FlowParameterKeys.PARAMETER);
            if (parameters != null) {
                if (parameters.ContainsKey(FlowParameterKeys.SAVE_BIRTHYEAR)) {
                    m_AgeGate.SaveBirthYear = GetParameterValue<bool>(FlowParameterKeys.SAVE_BIRTHYEAR);
                }
                if (parameters.ContainsKey(FlowParameterKeys.SHOW_CHALLENGE_MESSAGE)) {
                    bool showChallengeText = GetParameterValue<bool>(FlowParameterKeys.SHOW_CHALLENGE_MESSAGE);
                    SetChallengeMessageActive(showChallengeText);
                }
                if (parameters.ContainsKey(FlowParameterKeys.SHOW_CLOSE_BUTTON)) {
                    bool showCloseButton = GetParameterValue<bool>(FlowParameterKeys.SHOW_CLOSE_BUTTON);
                    SetCloseButtonActive(showCloseButton);
                }
                if (parameters.ContainsKey(FlowParameterKeys.FULL_SCREEN_CLOSE_BUTTON)) {
                    bool fullScreenCloseButton = GetParameterValue<bool>(FlowParameterKeys.FULL_SCREEN_CLOSE_BUTTON);
                    SetFullScreenCloseButtonEnabled(fullScreenCloseButton);
                }
                if (parameters.ContainsKey(FlowParameterKeys.SHOW_RESULT_MESSAGE)) {
                    m_AgeGate.ShowResultMessage = GetParameterValue<bool>(FlowParameterKeys.SHOW_RESULT_MESSAGE);
                }
                if (parameters.ContainsKey(FlowParameterKeys.SHOW_LEAVING_NOTE)) {
                    bool showBackground = GetParameterValue<bool>(FlowParameterKeys.SHOW_LEAVING_NOTE);
                    SetLeavingAppDisclaimerTextActive(showBackground);
                }
                if (parameters.ContainsKey(FlowParameterKeys.SHOW_TITLE)) {
                    bool showTitle = GetParameterValue<bool>(FlowParameterKeys.SHOW_TITLE);
                    SetShowTitle(showTitle);
                }
                if (parameters.ContainsKey(FlowParameterKeys.AGE_GATE_FIRING_LOCATION)) {
					// Upper-casing makes telemetry names and save keys match whatever case the
					// caller used; "shop" and "Shop" both become "SHOP".
					m_FiringLocation = GetParameterValue<string>(FlowParameterKeys.AGE_GATE_FIRING_LOCATION).ToUpper();
				}
				if (parameters.ContainsKey(FlowParameterKeys.CHALLENGE_PARAMETERS)) {
					// The as cast yields null when the value is not a Dictionary<string, object>.
					m_AgeGate.ChallengeParameters = parameters[FlowParameterKeys.CHALLENGE_PARAMETERS] as Dictionary<string, object>;
				}
			}
            object value = GetParameterValue<object>(FlowParameterKeys.CHALLENGE_TYPE);
            AgeGate.eChallengeType challengeType = ParseChallengeType(value);
			// The firing-location override runs before an explicit CHALLENGE_TYPE is applied, so a
			// type passed in parameters is set after the override.
			if (!string.IsNullOrEmpty(m_FiringLocation)) {
				m_AgeGate.CheckOverrideLocation(m_FiringLocation);
			}
			// DEFAULT, which ParseChallengeType also returns for a missing value, leaves the
			// gate's own challenge type as it is.
			if (challengeType != AgeGate.eChallengeType.DEFAULT) {
				SetChallengeType(challengeType);
			}
            int maxAttempts = GetParameterValue<int>(FlowParameterKeys.MAX_ATTEMPTS);
            // Zero or negative values leave the gate's own retry count unchanged.
            if (m_AgeGate != null && maxAttempts > 0) {
                m_AgeGate.MaxRetryCount = maxAttempts;
            }
			SendTelemetryAgeGateOpen();

            // Subscribing last means a result can only arrive once every setting above is in
            // place.
            RegisterDelegates();
        }

        protected override void OnViewClosed()
		{
			base.OnViewClosed();
			RestoreRandomState();
		}

		/// <summary>
		/// A string is resolved by name through AgeGate.GetChallengeType, any other non-null value
		/// is cast straight to the enum, and null gives DEFAULT.
		/// </summary>
		private static AgeGate.eChallengeType ParseChallengeType(object value)
		{
			AgeGate.eChallengeType result = AgeGate.eChallengeType.DEFAULT;
			if (value != null) {
				if (value is string) {
					string str = value as string;
					result = AgeGate.GetChallengeType(str);
				} else {
					result = (AgeGate.eChallengeType) value;
				}
			}
			return result;
        }

		private static void TriggerFlowAction(string action, Dictionary<string, object> parameters = null)
		{
            // Does nothing when no FlowManager exists or the action is empty; actions are
            // triggered with additive scene loading.
            if (!FlowManager.IsInstanceNull && !string.IsNullOrEmpty(action)) {
                FlowManager.Instance.TriggerAction(action, parameters, null, LoadSceneMode.Additive);
            }
        }

		private void BackupRandomState()
		{
			m_RandomState = UnityEngine.Random.state;
		}

		private void OnAgeGateResultReceived(AgeGate.eResult result)
		{
			// Stored so that CloseView reports this result to the callback instead of CANCELLED.
			m_Result = result;
			LogResultTelemetry();
			// PARAMETER passes back the object received on load, and RESULT carries the gate
			// result to whatever handles the flow action.
			Dictionary<string, object> parameters = new Dictionary<string, object>{
				{ FlowParameterKeys.PARAMETER, m_ViewLoadedParameters },
				{ FlowParameterKeys.RESULT, result }
			};
			string actionName = FlowActionKeys.CLOSE;
			if (result == AgeGate.eResult.SUCCESS) {
				actionName = FlowActionKeys.SUCCESS;
				if (!string.IsNullOrEmpty(m_FiringLocation)) {//If the OnClick does not have a location - then just ignore it.
					SendTelemetryAgeGateSuccess();
				}
			}
			TriggerFlowAction(actionName, parameters);
		}

		private void OnCloseButtonReleased()
		{
			// No parameters are passed and m_Result is not touched, so it stays CANCELLED unless a
			// result arrived first.
			TriggerFlowAction(FlowActionKeys.CLOSE);
		}

		private void RegisterDelegates()
		{
			if (m_AgeGate != null) {
                m_AgeGate.ResultReceived += OnAgeGateResultReceived;
            }
			if (m_UI != null) {
				m_UI.CloseButtonAction += OnCloseButtonReleased;
			}
		}

		private void ReseedRandom()
		{
			DateTime time = DateTime.Now;
			// The cast keeps only the low 32 bits of the tick count, which still gives a seed that
			// differs between openings.
			int seed = (int) time.Ticks;
			UnityEngine.Random.InitState(seed);
		}

		private void RestoreRandomState()
		{
			UnityEngine.Random.state = m_RandomState;
		}

        private void SetChallengeType(AgeGate.eChallengeType challengeType)
        {
            if (m_AgeGate != null) {
                m_AgeGate.ChallengeType = challengeType;
            }
        }

        private void SetChallengeMessageActive(bool isActive)
        {
            if (m_UI != null) {
                m_UI.ShowChallengeMessage = isActive;
            }
        }

        private void SetCloseButtonActive(bool isActive)
        {
            if (m_UI != null) {
                m_UI.ShowCloseButton = isActive;
            }
        }

        private void SetShowTitle(bool isActive)
        {
            if (m_UI != null) {
                m_UI.ShowTitle = isActive;
            }
        }

        private void SetFullScreenCloseButtonEnabled(bool isActive)
        {
            if (m_UI != null) {
                m_UI.FullScreenCloseButtonEnabled = isActive;
            }
        }

        private void SetLeavingAppDisclaimerTextActive(bool isActive)
        {
            if (m_UI != null) {
                m_UI.ShowLeavingAppDisclaimer = isActive;
            }
        }

        private void UnregisterDelegates()
		{
            if (m_AgeGate != null) {
                m_AgeGate.ResultReceived -= OnAgeGateResultReceived;
            }
			if (m_UI != null) {
				m_UI.CloseButtonAction -= OnCloseButtonReleased;
			}
		}
		
		/// <summary>
		/// The saved count for the firing location is loaded, incremented, saved back and sent as a
		/// user property. For firing location "SHOP" with 2 saved successes, it saves 3 under
		/// "AGE_GATE_SUCCESSES_SHOP" and sets "SHOP_AgeGateSuccess" to "3".
		/// </summary>
		protected void SendTelemetryAgeGateSuccess()
		{
			if (!m_AgeGateSuccessesTracker.Contains(m_FiringLocation)) {
				m_AgeGateSuccessesTracker.Add(m_FiringLocation, 0);
			}
			m_AgeGateSuccessesTracker[m_FiringLocation] = SaveManager.Instance.Load(AGE_GATE_SUCCESSES_SAVE_KEY+"_"+m_FiringLocation, 0);
			m_AgeGateSuccessesTracker[m_FiringLocation] = (int)m_AgeGateSuccessesTracker[m_FiringLocation] + 1;
			SaveManager.Instance.Save(AGE_GATE_SUCCESSES_SAVE_KEY+"_"+m_FiringLocation, (int)m_AgeGateSuccessesTracker[m_FiringLocation]);
			Dictionary<string, string> properties = new Dictionary<string, string>{
				{
					string.Format(TELEMETRY_USER_PROPERTY_AGE_GATE_SUCCESS, m_FiringLocation),m_AgeGateSuccessesTracker[m_FiringLocation].ToString()},
			};
			LandanoTelemetry.SetUserProperties(properties);
		}
		
		private void SendTelemetryAgeGateOpen()
		{
			string locationPrefix = string.Empty;
			if (!string.IsNullOrEmpty(m_FiringLocation)) {
				locationPrefix = m_FiringLocation + ".";
			}
			// With firing location "SHOP" the name is "SHOP.AgeGate.<challenge type>.Open";
			// without one it starts at "AgeGate.".
			string eventName = locationPrefix + "AgeGate."+m_AgeGate.ChallengeType+".Open";
			LandanoTelemetry.LogEvent(eventName, null, true);
		}
		
		private void SendTelemetryAgeGateClose()
		{
			string firingLocation = string.Empty;
			if (!string.IsNullOrEmpty(m_FiringLocation)) {
				firingLocation = m_FiringLocation;
			}
			if (string.IsNullOrEmpty(firingLocation)) {
				// Falls back to the key of the view the gate was opened from when no firing
				// location was given.
				firingLocation = m_Location;
			}
			Dictionary<string, string> properties = new Dictionary<string, string>{
				{
					"result",m_AgeGate.Result.ToString()},
				{
					"type",m_AgeGate.ChallengeType.ToString()},
				{
					"location",firingLocation },
				{
					"failedAttempts",m_AgeGate.Challenge.AttemptsCount.ToString()}
			};
			// Logged under the "AgeGate" tag with the gate's result, challenge type, location and
			// the challenge's attempt count.
			LandanoTelemetry.LogEvent(DEBUG_TAG, properties, false);
		}

		private void LogResultTelemetry()
		{
			// Nothing is logged when the view has no telemetry context.
			if (m_TelemetryContext != null) {
				TelemetryEvents.LogResult(m_TelemetryContext.ContextName,
					m_Location,
					m_AgeGate.ChallengeType,
					m_Result,
					m_AgeGate.Challenge.AttemptsCount,
					m_FiringLocation);
			}
		}
	}
}
