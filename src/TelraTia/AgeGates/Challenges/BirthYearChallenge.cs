/*
 * Checks age by birth year. Attempt passes only input of exactly four characters on to the base
 * attempt counting. IsValidResponse turns the year into an age by subtracting it from the current
 * calendar year. In mixed-audience mode any age from MinAge to MaxAge passes and the year is saved
 * for the ad code; otherwise the age must lie between AdultAge and MaxAge.
 */
using System;
using TelraTia.AgeGates.UI;
using UnityEngine;


namespace TelraTia.AgeGates.Challenges
{
	public class BirthYearChallenge : AgeGateChallenge
	{
		public const string NAME = "BIRTH_YEAR";
		private const int YEAR_STRING_LENGTH = 4;
		private int m_MinAge = 0;
		private int m_MaxAge = 114;
		private int m_AdultAge = 14;
		private bool m_MixedAudienceChallenge = false;
		// -- Properties -- //
		public int AdultAge { 
			get { return m_AdultAge; }
			set { m_AdultAge = value; }
		}
		public int MaxAge {
			get { return m_MaxAge; }
			set { m_MaxAge = value; }
		}
		
		public int MinAge {
			get { return m_MinAge; }
			set { m_MinAge = value; }
		}

		public bool MixedAudienceChallenge {
			get { return m_MixedAudienceChallenge; }
			set { m_MixedAudienceChallenge = value; }
		}
		public override int MaxInputLength {
			get { return YEAR_STRING_LENGTH; }
		}

		// -- Public Methods -- //

		public BirthYearChallenge(AgeGateViewUI ui) {
			SetupUI(ui);
		}

		public override void Attempt(string value, Action<eResponse> responseCallback)
		{
			// Shorter or longer input neither fails nor counts as an attempt, so no callback fires
			// until four characters are entered.
			if (!string.IsNullOrEmpty(value) && value.Length == YEAR_STRING_LENGTH) {
				base.Attempt (value, responseCallback);
			}
		}

		public override void Reset ()
		{
			m_Title = GetLocalizedString(LocalizationKeys.TITLE);
		}

		public override bool IsValidResponse (string input)
        {
            bool result = false;
            int currentYear = DateTime.Now.Year;
            int birthyear = int.Parse(input);
            // Only years are compared, so a year 14 below the current one gives age 14 whatever
            // the birthday.
            int age = currentYear - birthyear;
            if (m_MixedAudienceChallenge)
            {
                result = (age >= m_MinAge && age <= m_MaxAge);
                if (result)
                {
					SaveManager.Instance.Save("BIRTHYEAR", birthyear);
					Landano.Advertisements.AdvertisementHelper.UpdateUnderageStatus();
                }
            }
            else
            {
                result = (age >= m_AdultAge && age <= m_MaxAge);
            }
			return result;
		}
		private void SetupUI(AgeGateViewUI ui) {
			// Hides the prompt text in the UI passed in; the title is set by Reset.
			ui.ChallengePromptText.gameObject.SetActive(false);
		}

		private static class LocalizationKeys
		{
			public const string TITLE = "AGEGATE_YOB";
		}
	}
}
