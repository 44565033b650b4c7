/*
 * Settles on a challenge type from the serialized field, the setter or a location override.
 * DEFAULT is resolved first through the shared configuration and then to multiplication. The
 * matching challenge is built in Start, or rebuilt when the type changes after that. Keypad keys
 * build the input string and pass it to the challenge's Attempt. The response either records a
 * result or deals a new question. Once the result leaves CANCELLED, input is ignored, the keypad
 * is locked and ResultReceived fires.
 */
using System;
using System.Collections.Generic;
using TelraTia.AgeGates.Challenges;
using TelraTia.AgeGates.Configurations;
using TelraTia.AgeGates.UI;
using TelraTia.Configurations;
using UnityEngine;

namespace TelraTia.AgeGates
{
	/// <summary>
	/// Runs one challenge on the keypad and labels found under this object and reports the
	/// outcome through ResultReceived. Only the player's keypad input answers the challenge.
	/// </summary>
	public class AgeGate : MonoBehaviour
	{
		public enum eChallengeType
		{
			DEFAULT,
			BIRTH_YEAR,
			MIXED_AUDIENCE,
			MULTIPLICATION,
			SHAPE,
			SHAPE_IMAGE
		}

		/// <summary>
		/// Passed and SUCCEED are other names of SUCCESS.
		/// </summary>
		public enum eResult
		{
			SUCCESS,
			FAILED,
			CANCELLED,
			Passed = SUCCESS,
			SUCCEED = SUCCESS
		}

		private const eChallengeType FALLBACK_CHALLENGE_TYPE = eChallengeType.MULTIPLICATION;
		private const string BIRTH_YEAR_SAVE_KEY = "BIRTHYEAR";
		/// <summary>
		/// SetResult fills {0} with the result's name, giving keys such as "AGEGATE_RESULT_FAILED".
		/// </summary>
		private const string RESULT_MESSAGE_KEY = "AGEGATE_RESULT_{0}";

		/// <summary>
		/// This is static, so every gate shares one configuration, loaded on the first access to
		/// Configuration.
		/// </summary>
		private static AgeGateConfiguration m_Configuration = null;

		/// <summary>
		/// DEFAULT takes the configured challenge type, else multiplication.
		/// </summary>
		[SerializeField]
		private eChallengeType m_ChallengeType = eChallengeType.DEFAULT;

		private AgeGateChallenge m_Challenge = null;
		/// <summary>
		/// CANCELLED means the gate is still open. The key handlers accept input only in this
		/// state, and each new challenge sets it back.
		/// </summary>
		private eResult m_Result = eResult.CANCELLED;
		private Dictionary<string, object> m_ChallengeParameters = null;
		/// <summary>
		/// Zero means no override, so each challenge keeps its own limit.
		/// </summary>
		private int m_MaxRetryCount = 0;
		private bool m_SaveBirthYear = false;
		private bool m_ShowResultMessage = false;
		/// <summary>
		/// Holds the keypad ids typed so far, appended in order.
		/// </summary>
		private string m_Input = string.Empty;
		private AgeGateViewUI m_UI = null;
		private IAgeGateKeypad m_Keypad = null;
		private IAgeGateLabels m_Labels = null;

		public Action<eResult> ResultReceived { get; set; }

		public eChallengeType ChallengeType
		{
			get { return m_ChallengeType; }
			set { SetChallengeType(value); }
		}

		public AgeGateChallenge Challenge
		{
			get { return m_Challenge; }
		}

		public eResult Result
		{
			get { return m_Result; }
		}

		/// <summary>
		/// Zero or less keeps the challenge's own retry limit.
		/// </summary>
		public int MaxRetryCount
		{
			// Before a challenge exists, this returns the stored override instead.
			get { return m_Challenge != null ? m_Challenge.MaxRetryCount : m_MaxRetryCount; }
			set
			{
				m_MaxRetryCount = value;
				// A value of zero or less is still stored, but it is never copied to the
				// challenge.
				if (m_Challenge != null && value > 0)
				{
					m_Challenge.MaxRetryCount = value;
				}
			}
		}

		public Dictionary<string, object> ChallengeParameters
		{
			get { return m_ChallengeParameters; }
			set { m_ChallengeParameters = value; }
		}

		/// <summary>
		/// Saves the year of a passed birth-year challenge for the ad networks.
		/// </summary>
		public bool SaveBirthYear
		{
			get { return m_SaveBirthYear; }
			set { m_SaveBirthYear = value; }
		}

		public bool ShowResultMessage
		{
			get { return m_ShowResultMessage; }
			set { m_ShowResultMessage = value; }
		}

		private static AgeGateConfiguration Configuration
		{
			get
			{
				if (m_Configuration == null)
				{
					m_Configuration = DynamicConfiguration.Create<AgeGateConfiguration>();
					m_Configuration.Load();
				}
				return m_Configuration;
			}
		}

		/// <summary>
		/// Unknown names give DEFAULT.
		/// </summary>
		public static eChallengeType GetChallengeType(string name)
		{
			eChallengeType challengeType;
			// Enum.TryParse also accepts numeric text such as "42", which names no member;
			// IsDefined rejects that. Matching ignores case after trimming, so " shape " gives
			// SHAPE.
			if (string.IsNullOrEmpty(name) || !Enum.TryParse(name.Trim(), true, out challengeType) || !Enum.IsDefined(typeof(eChallengeType), challengeType))
			{
				challengeType = eChallengeType.DEFAULT;
			}
			return challengeType;
		}

		/// <summary>
		/// Takes the challenge type configured for the location; a location without an override
		/// and no configured default leaves the type as it is.
		/// </summary>
		public void CheckOverrideLocation(string location)
		{
			// The type goes through SetChallengeType, so it is resolved and rebuilds an existing
			// challenge.
			eChallengeType challengeType = Configuration.GetLocationOverride(location);
			if (challengeType != eChallengeType.DEFAULT)
			{
				SetChallengeType(challengeType);
			}
		}

		private void Awake()
		{
			m_UI = GetComponentInChildren<AgeGateViewUI>(true);
			m_Keypad = GetComponentInChildren<IAgeGateKeypad>(true);
			m_Labels = GetComponentInChildren<IAgeGateLabels>(true);
			// Resolving here means the stored type is never DEFAULT. For example, DEFAULT with a
			// DEFAULT configuration becomes MULTIPLICATION.
			m_ChallengeType = ResolveChallengeType(m_ChallengeType);
		}

		private void OnEnable()
		{
			// Subscribing here and unsubscribing in OnDisable means a disabled gate takes no keys
			// and re-enabling does not add the handlers twice.
			if (m_Keypad != null)
			{
				m_Keypad.ButtonReleased += OnKeypadButtonReleased;
				m_Keypad.OKButtonReleased += OnOkButtonReleased;
				m_Keypad.ResetInputButtonReleased += OnResetInputButtonReleased;
			}
		}

		private void OnDisable()
		{
			if (m_Keypad != null)
			{
				m_Keypad.ButtonReleased -= OnKeypadButtonReleased;
				m_Keypad.OKButtonReleased -= OnOkButtonReleased;
				m_Keypad.ResetInputButtonReleased -= OnResetInputButtonReleased;
			}
		}

		/// <summary>
		/// The challenge is built here, after the view has passed its parameters, unless a type
		/// set later rebuilds it.
		/// </summary>
		private void Start()
		{
			// A type set before Start only stores the type, because SetChallengeType rebuilds only
			// an existing challenge. The first build therefore happens here.
			if (m_Challenge == null)
			{
				CreateChallenge();
			}
		}

		private static eChallengeType ResolveChallengeType(eChallengeType challengeType)
		{
			if (challengeType == eChallengeType.DEFAULT)
			{
				challengeType = Configuration.AgeGateChallengeType;
			}
			if (challengeType == eChallengeType.DEFAULT)
			{
				challengeType = FALLBACK_CHALLENGE_TYPE;
			}
			return challengeType;
		}

		private void SetChallengeType(eChallengeType challengeType)
		{
			m_ChallengeType = ResolveChallengeType(challengeType);
			// Before Start has built a challenge, the new type is only stored.
			if (m_Challenge != null)
			{
				CreateChallenge();
			}
		}

		private void CreateChallenge()
		{
			// DEFAULT never reaches this switch, because the type is resolved first.
			// MULTIPLICATION falls to the default branch.
			switch (m_ChallengeType)
			{
				case eChallengeType.BIRTH_YEAR:
					m_Challenge = new BirthYearChallenge(m_UI);
					break;
				case eChallengeType.MIXED_AUDIENCE:
					MixedAudienceChallenge mixedAudienceChallenge = new MixedAudienceChallenge();
					mixedAudienceChallenge.MinAge = Configuration.MinimumAge;
					mixedAudienceChallenge.MaxAge = Configuration.MaximumAge;
					m_Challenge = mixedAudienceChallenge;
					break;
				case eChallengeType.SHAPE:
					m_Challenge = new ShapeChallenge(m_UI);
					break;
				case eChallengeType.SHAPE_IMAGE:
					m_Challenge = new ShapeImageChallenge(m_UI, m_ChallengeParameters);
					break;
				default:
					m_Challenge = new MultiplicationChallenge();
					break;
			}
			// ShapeChallenge deals its first question only on Reset.
			m_Challenge.Reset();
			// Applying the override after construction and Reset puts the stored limit in place of
			// the challenge's own.
			if (m_MaxRetryCount > 0)
			{
				m_Challenge.MaxRetryCount = m_MaxRetryCount;
			}
			// A rebuild reopens the gate: the result returns to CANCELLED and the keypad becomes
			// interactive again, even after an earlier result.
			m_Result = eResult.CANCELLED;
			if (m_Keypad != null)
			{
				m_Keypad.EnableResetInputButton = m_Challenge.EnableResetInputButton;
				m_Keypad.EnableOkButton = m_Challenge.EnableOkButton;
				m_Keypad.IsInteractable = true;
			}
			// Clears the previous input and shows the new challenge's texts.
			SetInput(string.Empty);
			RefreshLabels();
		}

		private void RefreshLabels()
		{
			if (m_Labels != null)
			{
				m_Labels.Title = m_Challenge.Title;
				m_Labels.TopTitle = m_Challenge.TopTitle;
				m_Labels.MiddleTitle = m_Challenge.MiddleTitle;
				m_Labels.ChallengePrompt = m_Challenge.Prompt;
			}
		}

		private void SetInput(string input)
		{
			m_Input = input;
			if (m_Labels != null)
			{
				m_Labels.UserInput = m_Input;
			}
		}

		/// <summary>
		/// Keys beyond the challenge's input length are ignored.
		/// </summary>
		private void OnKeypadButtonReleased(string id, string text)
		{
			// Keys are ignored before Start has built a challenge, and after a result has been
			// set.
			if (m_Challenge == null || m_Result != eResult.CANCELLED)
			{
				return;
			}
			int maxInputLength = m_Challenge.MaxInputLength;
			// With a limit of 4, once "1987" is typed a fifth key is dropped. A limit of zero or
			// less means no limit.
			if (maxInputLength > 0 && m_Input.Length >= maxInputLength)
			{
				return;
			}
			SetInput(m_Input + id);
			// Challenges with ChallengeOnButtonPress judge the input on every key instead of
			// waiting for OK.
			if (m_Challenge.ChallengeOnButtonPress)
			{
				m_Challenge.Attempt(m_Input, OnChallengeResponse);
			}
		}

		private void OnOkButtonReleased()
		{
			if (m_Challenge != null && m_Result == eResult.CANCELLED)
			{
				m_Challenge.Attempt(m_Input, OnChallengeResponse);
			}
		}

		private void OnResetInputButtonReleased()
		{
			// Clears only the typed input; the question stays the same.
			SetInput(string.Empty);
		}

		/// <summary>
		/// A retry deals a new question and clears the input.
		/// </summary>
		private void OnChallengeResponse(AgeGateChallenge.eResponse response)
		{
			switch (response)
			{
				case AgeGateChallenge.eResponse.SUCCESS:
					if (m_SaveBirthYear && m_ChallengeType == eChallengeType.BIRTH_YEAR)
					{
						// The typed input is stored as the birth year under BIRTHYEAR, and the
						// underage status is refreshed after that save.
						SaveManager.Instance.Save(BIRTH_YEAR_SAVE_KEY, int.Parse(m_Input));
						Landano.Advertisements.AdvertisementHelper.UpdateUnderageStatus();
					}
					SetResult(eResult.SUCCESS);
					break;
				case AgeGateChallenge.eResponse.FAIL:
					SetResult(eResult.FAILED);
					break;
				case AgeGateChallenge.eResponse.RETRY:
					// Reset deals a new question. The input and labels are then cleared and
					// refreshed to match it.
					m_Challenge.Reset();
					SetInput(string.Empty);
					RefreshLabels();
					break;
			}
		}

		private void SetResult(eResult result)
		{
			m_Result = result;
			if (m_Keypad != null)
			{
				m_Keypad.IsInteractable = false;
			}
			// The message is shown only if a LocalizationManager already exists. IsInstanceNull is
			// checked so that reading Instance does not create one.
			if (m_ShowResultMessage && m_Labels != null && !LocalizationManager.IsInstanceNull)
			{
				m_Labels.ChallengePrompt = LocalizationManager.Instance.GetLocalizedString(string.Format(RESULT_MESSAGE_KEY, result));
			}
			// The callback runs last, so a listener sees the keypad already locked and any result
			// message already shown.
			if (ResultReceived != null)
			{
				ResultReceived(result);
			}
		}
	}
}
