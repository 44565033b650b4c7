using System;
using UnityEngine;

namespace TelraTia.AgeGates.Challenges
{
	/// <summary>
	/// Asks for an age directly. There is no retry: an out-of-range age fails at once, and
	/// AttemptsCount is never increased.
	/// </summary>
	public class MixedAudienceChallenge : AgeGateChallenge
	{
		/// <summary>
		/// With the defaults, any age from 0 to 114 passes until MinAge and MaxAge are set.
		/// </summary>
		private int m_MinAge = DEFAULT_MIN_AGE;
		private int m_MaxAge = DEFAULT_MAX_AGE;
		public const int AGE_STRING_LENGTH = 3;
		public const int MAX_AGE_STRING_LENGTH = 3;
		public override bool EnableResetInputButton
		{
			get { return true; }
		}
		public override bool EnableOkButton
		{
			get { return true; }
		}
		public override bool ChallengeOnButtonPress
		{
			get { return false; }
		}
		
		// -- Properties -- //
		public int MaxAge {
			get { return m_MaxAge; }
			set { m_MaxAge = value; }
		}
		
		public int MinAge {
			get { return m_MinAge; }
			set { m_MinAge = value; }
		}
		/// <summary>
		/// Gets the max length of the input string
		/// </summary>
		public override int MaxInputLength {
			get { return AGE_STRING_LENGTH; }
		}

		// -- Public Methods -- //

		public MixedAudienceChallenge() {
		}

		/// <summary>
		/// If the input string is valid, checks that the entered age is within range
		/// and saves the matching birth year. Returns success or fail.
		/// </summary>
		/// <param name="value">Value.</param>
		public override void Attempt(string value, Action<eResponse> responseCallback)
		{
			eResponse response = eResponse.NONE;
			if (IsValidResponse(value)) {
				// Only length is checked before this point, so non-digit input makes int.Parse
				// throw. Age 30 saves a birth year of the current year minus 30.
				int age = int.Parse(value);
				if(age >= m_MinAge && age <= m_MaxAge)
				{
					int currentYear = DateTime.Now.Year;
					int birthyear = currentYear - age;
					SaveManager.Instance.Save("BIRTHYEAR", birthyear);
					Landano.Advertisements.AdvertisementHelper.UpdateUnderageStatus();
					response = eResponse.SUCCESS;
				}
				else
				{
					response = eResponse.FAIL;
				}
			}
			
			if (response != eResponse.NONE && responseCallback != null)
			{
				responseCallback(response);
			}
		}
		/// <summary>
		/// Verifies that the number inputted has the correct number of characters
		/// </summary>
		/// <returns>True if the response is valid</returns>
		/// <param name="input">Input.</param>
		public override bool IsValidResponse (string input)
		{
			// A length check only; the range check is done in Attempt.
			return !string.IsNullOrEmpty(input) && input.Length <= AGE_STRING_LENGTH;
		}

		public override void Reset ()
		{
			m_Title = GetLocalizedString("AGEGATE_DISABLE_ADS");
			m_Prompt = GetLocalizedString("AGEGATE_AGE");
		}
	}
}
