/// <summary>
/// Plays the state's animation on entry and, once the clip length plus a two-second pause has
/// passed, calls m_OnPayoffDone and marks the state done.
/// </summary>
public class HeatwaveSprayPayoffState : HeatwaveSprayState
{
  //------------------------------------------------------------------------
  protected const float PAUSE_TIME = 2f;
  public System.Action  m_OnPayoffDone = null;

  protected Timer       m_PayoffTimer = new Timer( 0f, false );

  //------------------------------------------------------------------------
  protected void Update()
  {
    m_PayoffTimer.Update();
  }

  //------------------------------------------------------------------------
  public override void OnBegin()
  {
    base.OnBegin();

    m_HeatwaveSprayContext.HeatwaveAnimation.Play(m_Animation);

    m_PayoffTimer.m_OnDone = OnPayoffDone;
    // The wait is the clip length plus PAUSE_TIME, so a 1.5 s clip gives 3.5 s.
    m_PayoffTimer.Start( m_HeatwaveSprayContext.HeatwaveAnimation[m_Animation].length + PAUSE_TIME );
  }

  //------------------------------------------------------------------------
  protected virtual void OnPayoffDone()
  {
    if (m_OnPayoffDone != null)
      m_OnPayoffDone();

    // This is set after the callback, so m_OnPayoffDone runs while the state is not yet marked
    // done.
    m_IsDone = true;
  }
}
