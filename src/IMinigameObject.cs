/// <summary>
/// Declares lifecycle calls for a minigame object, plus registering and unregistering with a
/// controller.
/// </summary>
public interface IMinigameObject
{
  void Initialize();
  void Begin();
  void Pause();
  void Resume();
  void End();
  void RegisterToController();
  void UnregisterFromController();
}
