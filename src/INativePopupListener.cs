/// <summary>
/// Receives native popup button callbacks, with the button index passed as a string.
/// </summary>
public interface INativePopupListener
{
  void OnNativePopupCancel(string buttonIndex);
  void OnNativePopupOtherButton(string buttonIndex);
}
