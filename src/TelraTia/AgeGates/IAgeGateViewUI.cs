using System;

namespace TelraTia.AgeGates
{
	/// <summary>
	/// The parts of the age gate screen that the view switches on and off.
	/// </summary>
	public interface IAgeGateViewUI
	{
		Action CloseButtonAction { get; set; }
		bool FullScreenCloseButtonEnabled { get; set; }
		bool ShowChallengeMessage { get; set; }
		bool ShowCloseButton { get; set; }
		bool ShowLeavingAppDisclaimer { get; set; }
		bool ShowTitle { get; set; }
	}
}
