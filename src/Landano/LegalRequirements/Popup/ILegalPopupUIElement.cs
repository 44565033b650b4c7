namespace Landano.LegalRequirements.Popup
{
	/// <summary>
	/// An element of the legal popup built from one configured item.
	/// </summary>
	public interface ILegalPopupUIElement
	{
		void Setup(LegalPopupConfiguration.PopupItem item);
	}
}
