/// <summary>
/// Plays the body's win clip and starts a timer for its length plus a two-second pause, ticked in
/// UpdateState. When the timer fires it invokes m_OnOutroDone if one was assigned. The state never
/// marks itself done, so whatever listens to the callback decides what happens next.
/// </summary>
public class BladeHookOutroState : BladeHookState
{
  protected const string BODY_OUTRO_ANIM = "Win";

  protected const float PAUSE_TIME = 2f;

  public OnOutroDoneDelegate m_OnOutroDone;

  protected Timer m_OutroTimer = new Timer(0f, false);

  public override void OnBegin()
  {
    base.OnBegin();

    m_BladeHookContext.BodyAnimation.Play(BODY_OUTRO_ANIM);

    m_OutroTimer.IsHandlingPauseManager = true;
    m_OutroTimer.m_OnDone = OnOutroDone;
    m_OutroTimer.Start(m_BladeHookContext.BodyAnimation[BODY_OUTRO_ANIM].length + PAUSE_TIME);
  }

  public override void UpdateState()
  {
    base.UpdateState();

    m_OutroTimer.Update();
  }

  protected virtual void OnOutroDone()
  {
    if (m_OnOutroDone != null)
    {
      m_OnOutroDone();
    }
  }

  public delegate void OnOutroDoneDelegate();
}
