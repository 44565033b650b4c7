/// <summary>
/// Declares paired callbacks for pausing and resuming an implementing object.
/// </summary>
public interface IPausable
{
  void OnPause();
  void OnResume();
}
