namespace TelraTia.AgeGates
{
	/// <summary>
	/// The texts of the age gate; an empty text is hidden.
	/// </summary>
	public interface IAgeGateLabels
	{
		string ChallengePrompt { get; set; }
		string Title { get; set; }
		string TopTitle { get; set; }
		string MiddleTitle { get; set; }
		string UserInput { get; set; }
	}
}
