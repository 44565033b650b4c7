/// <summary>
/// Marks a morbot as unspawned by deactivating its GameObject on entry.
/// </summary>
public class MorbotNotSpwandState : MorbotState
{
  //------------------------------------------------------------------------
  public override void OnBegin()
  {
    base.OnBegin();

    m_Morbot.gameObject.SetActive(false);
  }
}
