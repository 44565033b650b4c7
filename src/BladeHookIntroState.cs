/// <summary>
/// Plays the body's intro clip with the idle cycle queued behind it, plus the arm's intro clip. It
/// then runs two timers, ticked in UpdateState, whose lengths come from the body intro clip. At
/// half that length the hook is shown. At the full length the arm controller is initialised with a
/// fixed start value and the state finishes into idle. For example, a 1.2 s intro shows the hook at
/// 0.6 s and ends at 1.2 s.
/// </summary>
public class BladeHookIntroState : BladeHookState
{
  protected const string BODY_INTRO_ANIM = "IdleToAction";
  protected const string BODY_IDLE_ANIM = "ActionCycle";
  protected const string ARM_INTRO_ANIM = "IdleToHook";

  protected const float ARM_START_ANGLE_ATER_INTRO = 0.3636f;

  protected Timer m_HookAppearanceTimer = new Timer(0f, false);

  protected Timer m_IntroTimer = new Timer(0f, false);

  public override void OnBegin()
  {
    base.OnBegin();

    m_BladeHookContext.BodyAnimation.Play(BODY_INTRO_ANIM);
    m_BladeHookContext.BodyAnimation.PlayQueued(BODY_IDLE_ANIM);

    m_BladeHookContext.ArmAnimation.Play(ARM_INTRO_ANIM);

    m_HookAppearanceTimer.IsHandlingPauseManager = true;
    m_HookAppearanceTimer.m_OnDone = OnHookAppearanceTimerDone;
    m_HookAppearanceTimer.Start(m_BladeHookContext.BodyAnimation[BODY_INTRO_ANIM].length / 2f);
    m_IntroTimer.IsHandlingPauseManager = true;
    m_IntroTimer.m_OnDone = OnTimerIntroDone;
    m_IntroTimer.Start(m_BladeHookContext.BodyAnimation[BODY_INTRO_ANIM].length);
  }

  public override void UpdateState()
  {
    base.UpdateState();

    m_IntroTimer.Update();
    m_HookAppearanceTimer.Update();
  }

  protected virtual void OnHookAppearanceTimerDone()
  {
    m_BladeHookContext.Hook.SetActive(true);
  }

  protected virtual void OnTimerIntroDone()
  {
    m_BladeHookContext.ArmController.Init(ARM_START_ANGLE_ATER_INTRO);
    m_NextStateID = eBladeHookStateId.IDLE_STATE;
    m_IsDone = true;
  }
}
