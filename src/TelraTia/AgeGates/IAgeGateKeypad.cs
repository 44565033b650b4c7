using System;

namespace TelraTia.AgeGates
{
	/// <summary>
	/// A keypad that reports each pressed key as (id, text), and its OK and reset keys.
	/// </summary>
	public interface IAgeGateKeypad
	{
		Action<string, string> ButtonReleased { get; set; }
		Action OKButtonReleased { get; set; }
		Action ResetInputButtonReleased { get; set; }
		bool IsInteractable { get; set; }
		bool EnableResetInputButton { get; set; }
		bool EnableOkButton { get; set; }
	}
}
