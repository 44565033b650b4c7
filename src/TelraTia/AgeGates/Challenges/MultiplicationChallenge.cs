/*
 * Checks age with a multiplication question. Reset picks a random product of one value from
 * EQUATION_PART1 and one from EQUATION_PART2, keeps its digits as the expected answer and builds a
 * prompt from localized digits. Attempt passes input on to the base attempt counting only once its
 * length matches the answer, and IsValidResponse then compares the two as exact strings.
 */
using System;
using UnityEngine;

namespace TelraTia.AgeGates.Challenges
{
	public class MultiplicationChallenge : AgeGateChallenge
	{
		public const string NAME = "MULTIPLICATION";
		private const int MAX_GENERATION_LOOP = 200;
		private const string LOCALIZED_NUMBER_KEY = "AGEGATE_DIGIT_";
        private string m_Answer = null;
		// -- Computation values for the question. -- //
		private static readonly int[] EQUATION_PART1 = new int[] { 2, 3, 4, 6, 7, 8, 9 };
		private static readonly int[] EQUATION_PART2 = new int[] { 2, 10 };
		// -- Public Methods -- //
		
		public MultiplicationChallenge() {
		}

		public override void Attempt(string value, Action<eResponse> responseCallback)
		{
			// Input of the wrong length, or input before any answer exists, is ignored without
			// counting an attempt; for answer "70" a single typed "7" does nothing.
			if (!string.IsNullOrEmpty(m_Answer) && !string.IsNullOrEmpty(value) && value.Length == m_Answer.Length) {
				base.Attempt (value, responseCallback);
			}
		}
		
		/// <summary>
		/// Reset the generated question and response.
		/// </summary>
		public override void Reset ()
		{
            string result = string.Empty;
            int equationPart1 = 0;
            int equationPart2 = 0;
            int loopCount = 0;
            // Rerolls at most 200 times while the product equals the previous answer; on the first
            // Reset, with no earlier answer, the first roll is kept.
            do {
                equationPart1 = EQUATION_PART1[UnityEngine.Random.Range(0, EQUATION_PART1.Length)];
                equationPart2 = EQUATION_PART2[UnityEngine.Random.Range(0, EQUATION_PART2.Length)];
                result = (equationPart1 * equationPart2).ToString();
                // Ensure we don't use the same problem again
                loopCount++;
            } while (result.Equals(m_Answer) && loopCount < MAX_GENERATION_LOOP);
            // Swapping the factors half the time changes only the order shown in the prompt, not
            // the answer.
            if (UnityEngine.Random.Range(0, 2) == 0) {
                int tmp = equationPart1;
                equationPart1 = equationPart2;
                equationPart2 = tmp;
            }
            string localizedPart1 = LocalizeNumber(equationPart1);
            string localizedPart2 = LocalizeNumber(equationPart2);
			
			m_Answer = result;
			m_Prompt = string.Format("{0} x {1} = ?", localizedPart1, localizedPart2);
			m_Title = GetLocalizedString(LocalizationKeys.TITLE);
		}

		public override bool IsValidResponse (string input)
		{
			return input == m_Answer;
        }

        /// <summary>
        /// Localizes the numbers for display of the Age Gate Challenge.
        /// </summary>
        /// <returns>The number.</returns>
        /// <param name="nb">Nb.</param>
        private string LocalizeNumber(int nb)
        {
            string t = nb.ToString();
            string result = string.Empty;
            int numericalValue;
            for (int i = 0; i < t.Length; i++) {
                if (int.TryParse(t[i].ToString(), out numericalValue)) {
                    // Each digit is replaced by the localized string under "AGEGATE_DIGIT_" plus
                    // that digit, so 70 becomes the AGEGATE_DIGIT_7 and AGEGATE_DIGIT_0 entries
                    // joined together.
                    result += LocalizationManager.Instance.GetLocalizedString(LOCALIZED_NUMBER_KEY + numericalValue);
                }
            }
            // When localization yields nothing at all, the plain digits are shown instead.
            if (string.IsNullOrEmpty(result)) {
                // Default by returning original
                return t;
            }
            return result;
        }

		private static class LocalizationKeys
		{
			public const string TITLE = "AGEGATE_MULTIPLICATION";
		}
	}
}
