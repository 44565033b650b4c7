using System;
using UnityEngine;

namespace TelraTia.AgeGates.Challenges
{
	/// <summary>
	/// Base for a single gate question. It counts failed answers and turns each attempt into
	/// SUCCESS, RETRY or FAIL.
	/// </summary>
	public abstract class AgeGateChallenge
	{
		public enum eResponse
		{
			NONE,
			FAIL,
			SUCCESS,
			RETRY
		}


		private const string DEBUG_TAG = "AgeGate";
		public const int DEFAULT_MIN_AGE = 0;
		public const int DEFAULT_MAX_AGE = 114;
		/// <summary>
		/// Counts only wrong answers; a correct answer leaves the count unchanged.
		/// </summary>
		protected int m_AttemptsCount = 0;
		protected string m_Prompt;
		protected string m_Title;
		protected string m_TopTitle;
		protected string m_MiddleTitle;
		/// <summary>
		/// Reset is called from here, before the subclass constructor body, so an override must not
		/// depend on anything that body sets up.
		/// </summary>
		public AgeGateChallenge()
		{
			Reset();
		}

		// -- Public Methods -- //
		public abstract void Reset();
		public abstract bool IsValidResponse(string input);

		// -- Public Properties -- //
		public int AttemptsCount {
			get { return m_AttemptsCount; }
			set { m_AttemptsCount = value;}
		}
		
		protected int m_MaxRetryCount = 2;
		protected float m_MessageDisplayDelayDuration = -1f;
		public virtual int MaxRetryCount {
			get { return m_MaxRetryCount; }
			set { m_MaxRetryCount = value; }
		}

        /// <summary>
        /// Do we enable the reset input button in the virtual keyboard?
        /// </summary>
        public virtual bool EnableResetInputButton
        {
            get { return false; }
        }

        /// <summary>
        /// Do we enable the submit/Ok input button in the virtual keyboard?
        /// </summary>
        public virtual bool EnableOkButton
        {
            get { return false; }
        }

        public virtual bool ChallengeOnButtonPress
        {
            get { return true; }
        }

        /// <summary>
        /// Limits how many characters the user can enter.
        /// </summary>
        public virtual int MaxInputLength
        {
            get { return -1; }
        }

        /// <summary>
        /// The text prompt of the message to display - a short description 
        /// of what is being asked of the user or how they should interface with it
        /// </summary>
        public string Prompt
        {
            get { return m_Prompt; }
        }

        /// <summary>
        /// The title of the message to display - This is the main title of the 
        /// AgeGate - this shows up when you open the AgeGate.
        /// </summary>
        public string Title
        {
            get { return m_Title; }
        }
        
        /// <summary>
        /// The title of the message to display - This is the summary title of the 
        /// AgeGate - this shows up when you first open the AgeGate.
        /// </summary>
        public string TopTitle
        {
            get { return m_TopTitle; }
        }
        /// <summary>
        /// The title of the message to display - This is the "why do we ask this" title of the 
        /// AgeGate - this shows up when you first open the AgeGate.
        /// </summary>
        public string MiddleTitle
        {
            get { return m_MiddleTitle; }
        }

        /// <summary>
        /// When the Age gate is opened, how long should it wait to display the messages?
        /// </summary>
        public float MessageDisplayDelayDuration
        {
            get { return m_MessageDisplayDelayDuration; }
        }
        /// <summary>
        /// If the length of the input string is the correct length, checks to see if it fits the challenge criteria
        /// Returns valid, invalid, or retry.  The retry case is when the user can try again.  Used for attempt
        /// limits.
        /// </summary>
        /// <param name="value">Value.</param>
        public virtual void Attempt(string value, Action<eResponse> responseCallback)
		{
			eResponse response = eResponse.NONE;
			// With MaxRetryCount 2, the first wrong answer gives RETRY (count 1) and the second
			// gives FAIL (count 2). A limit of 0 or 1 fails on the first wrong answer.
			if (IsValidResponse(value)) {
				response = eResponse.SUCCESS;
			} else {
				m_AttemptsCount++;
				if (m_AttemptsCount >= MaxRetryCount) {
					response = eResponse.FAIL;
				} else {
					response = eResponse.RETRY;
				}
			}

			if (response != eResponse.NONE && responseCallback != null)
            {
                responseCallback(response);
            }
        }

		/// <summary>
		/// Returns an empty string when there is no LocalizationManager or the key is empty.
		/// </summary>
		protected static string GetLocalizedString(string key)
		{
            string value = string.Empty;
            if (!LocalizationManager.IsInstanceNull && !string.IsNullOrEmpty(key)) {
                value = LocalizationManager.Instance.GetLocalizedString(key);
            }
            return value;
        }
	}
}
