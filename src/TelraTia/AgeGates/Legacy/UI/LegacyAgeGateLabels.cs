/*
 * Age-gate labels backed by TextMesh components; TopTitle and MiddleTitle are not supported,
 * always read as empty and ignore writes. Reads return an empty string when the component isn't
 * assigned, and writes to a missing component are dropped.
 */
using UnityEngine;
using TelraTia.AgeGates.UI;

namespace TelraTia.AgeGates.Legacy.UI
{
	public class LegacyAgeGateLabels : MonoBehaviour, IAgeGateLabels
	{
		[SerializeField]
		private TextMesh m_ChallengePromptText = null;

		[SerializeField]
		private TextMesh m_TitleText = null;

		[SerializeField]
		private TextMesh m_UserInputText = null;

		public string ChallengePrompt
		{
			get { return GetValue( m_ChallengePromptText ); }
			set { SetValue( m_ChallengePromptText, value ); }
		}

		public string Title
		{
			get { return GetValue( m_TitleText ); }
			set { SetValue( m_TitleText, value ); }
		}

		public string TopTitle
		{
			get {return string.Empty; }
			set {}
		}

		public string MiddleTitle
		{
			get { return string.Empty; }
			set {}
		}

		public string UserInput
		{
			get { return GetValue( m_UserInputText ); }
			set { SetValue( m_UserInputText, value ); }
		}

		public TextMesh ChallengePromptText
		{
			get { return m_ChallengePromptText; }
			set { m_ChallengePromptText = value; }
		}

		public TextMesh TitleText
		{
			get { return m_TitleText; }
			set { m_TitleText = value; }
		}

		public TextMesh UserInputText
		{
			get { return m_UserInputText; }
			set { m_UserInputText = value; }
		}

		private static string GetValue( TextMesh text )
		{
			string value = string.Empty;
			if ( text != null )
			{
				value = text.text;
			}
			return value;
		}

		private static void SetValue( TextMesh text, string value )
		{
			if ( text != null )
			{
				// Null or empty text hides the label's GameObject, and any other text shows it
				// again, so clearing a label also removes it from view.
				bool isActive = !string.IsNullOrEmpty( value );
				text.gameObject.SetActive( isActive );
				text.text = value;
			}
		}
	}
}
