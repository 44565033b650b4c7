namespace TelraTia.BelnoTra.Views.Dialogs
{
	/// <summary>
	/// The text of a dialog's scrollable message.
	/// </summary>
	public class BUITextContent : BUIText
	{
	}
}
