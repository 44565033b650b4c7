/*
 * Keypad ids are appended until four are typed. That text is parsed, the birth year is subtracted
 * from the current year, and the input is cleared. A success, or a second wrong year, locks the
 * keypad and calls its hook. A first wrong year shows the cleared input for another try. The
 * handler is subscribed once in Awake and is not removed in this class.
 */
using System;

namespace TelraTia.AgeGates.Legacy.Views
{
	/// <summary>
	/// Legacy view that asks for a birth year on the keypad under it. Four digits make an
	/// attempt: an age from 14 to 114 calls OnSuccess; the second wrong year calls OnFailed.
	/// </summary>
	public class BirthYearAgeGateView : View
	{
		private const int YEAR_STRING_LENGTH = 4;
		private const int ADULT_AGE = 14;
		private const int MAX_AGE = 114;
		private const int MAX_RETRY_COUNT = 2;

		private IAgeGateKeypad m_Keypad = null;
		private IAgeGateLabels m_Labels = null;
		private string m_Input = string.Empty;
		private int m_AttemptsCount = 0;

		protected override void Awake()
		{
			base.Awake();
			m_Keypad = GetComponentInChildren<IAgeGateKeypad>(true);
			m_Labels = GetComponentInChildren<IAgeGateLabels>(true);
			if (m_Keypad != null)
			{
				m_Keypad.ButtonReleased += OnKeypadButtonReleased;
				m_Keypad.IsInteractable = true;
			}
		}

		protected virtual void OnSuccess()
		{
		}

		protected virtual void OnFailed()
		{
		}

		private void OnKeypadButtonReleased(string id, string text)
		{
			// Once the keypad is locked after a result, further keys do nothing.
			if (!m_Keypad.IsInteractable)
			{
				return;
			}
			m_Input += id;
			SetUserInput(m_Input);
			if (m_Input.Length < YEAR_STRING_LENGTH)
			{
				return;
			}
			int birthYear;
			bool isAdult = false;
			// Text that does not parse leaves isAdult false, so it counts as a wrong attempt.
			if (int.TryParse(m_Input, out birthYear))
			{
				// Only years are compared. A year 20 back gives 20 and passes; a year 10 back
				// gives 10, which is below 14 and fails.
				int age = DateTime.Now.Year - birthYear;
				isAdult = age >= ADULT_AGE && age <= MAX_AGE;
			}
			m_Input = string.Empty;
			if (isAdult)
			{
				m_Keypad.IsInteractable = false;
				OnSuccess();
			}
			else if (++m_AttemptsCount >= MAX_RETRY_COUNT)
			{
				m_Keypad.IsInteractable = false;
				OnFailed();
			}
			else
			{
				SetUserInput(m_Input);
			}
		}

		private void SetUserInput(string input)
		{
			if (m_Labels != null)
			{
				m_Labels.UserInput = input;
			}
		}
	}
}
