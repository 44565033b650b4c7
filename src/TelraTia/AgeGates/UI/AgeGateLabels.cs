/**
 * @file AgeGateLabels.cs
 * 
 * @class AgeGateLabels
 * @brief Passes specific methods and properties to set and get the values of the labels in the age gate
 * - Challenge Prompt: "To continue, park an adult here."
 * - Title: "YEAHNO"
 * - Top Title: "To Parents"
 * - Middle Title: "Enter your date of birth to continue"
 * - User Input: "06/05/07"
 **/


using UnityEngine;

using TelraTia.BelnoTra;

namespace TelraTia.AgeGates.UI
{
    /// <summary>
    /// Exposes five label components as string properties. An unassigned label reads as an empty
    /// string and ignores writes.
    /// </summary>
    public class AgeGateLabels : MonoBehaviour, IAgeGateLabels
    {
        #region Editor Variables
        [SerializeField]
        private BUIText m_ChallengePromptText = null;
        [SerializeField]
        private BUIText m_TitleText = null;
        [SerializeField]
        private BUIText m_TopTitleText = null;
        [SerializeField]
        private BUIText m_MiddleTitleText = null;
        [SerializeField]
        private BUIText m_UserInputText = null;
        #endregion Editor Variables

        #region Properties
        /// <summary>
        /// TopTitleText and TitleText hand out the components themselves, for callers that need
        /// more than the text value.
        /// </summary>
        public BUIText TopTitleText
        {
            get
            {
                return m_TopTitleText;
            }
        }

        public BUIText TitleText
        {
            get
            {
                return m_TitleText;
            }            
        }

        /// <summary>
        /// Setting null or an empty string hides this label's GameObject, and any other value shows
        /// it again.
        /// </summary>
        public string ChallengePrompt
        {
            get
            {
                return GetValue(m_ChallengePromptText);
            }
            set
            {
                SetValue(m_ChallengePromptText, value);
            }
        }

        public string Title
        {
            get
            {
                return GetValue(m_TitleText);
            }
            set
            {
                SetValue(m_TitleText, value);
            }
        }

        public string TopTitle
        {
            get
            {
                return GetValue(m_TopTitleText);
            }
            set
            {
                SetValue(m_TopTitleText, value);
            }
        }

        public string MiddleTitle
        {
            get
            {
                return GetValue(m_MiddleTitleText);
            }
            set
            {
                SetValue(m_MiddleTitleText, value);
            }
        }

        public string UserInput
        {
            get
            {
                return GetValue(m_UserInputText);
            }
            set
            {
                SetValue(m_UserInputText, value);
            }
        }
        #endregion Properties

        #region Private Methods
        /// <summary>
        /// Shared by every getter. A null component gives string.Empty rather than null.
        /// </summary>
        private static string GetValue(BUIText text)
        {
            var textValue = string.Empty;

            if (text != null)
            {
                textValue = text.Value;
            }

            return textValue;
        }

        private static void SetValue(BUIText text, string value)
        {
            if (text != null)
            {
                // Visibility follows content. For example, UserInput = "" deactivates the input
                // label, and UserInput = "06" reactivates it.
                bool activeText = !string.IsNullOrEmpty(value);
                text.gameObject.SetActive(activeText);
                // The value is written even when hiding, so a hidden label also holds the cleared
                // text.
                text.Value = value;
            }
        }
        #endregion Private Methods
    }
}
