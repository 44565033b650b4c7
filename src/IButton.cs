/// <summary>
/// Declares press, release, fire and cancel callbacks; only press returns a bool.
/// </summary>
public interface IButton
{
  bool OnButtonDown();
  void OnButtonUp();
  void OnButtonFire();
  void OnButtonCancel();
}
