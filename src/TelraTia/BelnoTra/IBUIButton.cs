/*
 * A button contract: a Released event that passes the button, and an Interactable flag.
 */
using System;

namespace TelraTia.BelnoTra
{
	public interface IBUIButton
	{
		event Action<IBUIButton> Released;

		bool Interactable { get; set; }
	}
}
