/*
 * Plays the body and arm intro clips and waits for the length of the body clip on a pause-aware
 * timer. It then starts the body idle and arm sweep clips, initialises the arm controller with a
 * fixed start value and moves to the idle state.
 */
using UnityEngine;
using static TypeSafeEnum;

public class ChaseSearchIntroState : ChaseSearchState
{
    /// <summary>
    /// Same clip as BODY_IDLE_ANIM, so the intro wait is one length of the idle clip.
    /// </summary>
    protected const string BODY_INTRO_ANIM = "idle";
    protected const string BODY_IDLE_ANIM = "idle";
    protected const string ARM_INTRO_ANIM = "ArmLift";
    protected const string ARM_IDLE_ANIM = "Sweep";
    /// <summary>
    /// Value passed to ArmController.Init once the intro ends.
    /// </summary>
    protected const float ARM_START_ANGLE_ATER_INTRO = 0.401f;

    /// <summary>
    /// Created with zero duration; OnBegin starts it with the body intro clip's length.
    /// </summary>
    protected Timer m_IntroTimer = new Timer(0f, false);

    public override void OnBegin()
    {
        base.OnBegin();

        m_ChaseSearchContext.BodyAnimation.Play(BODY_INTRO_ANIM);
        m_ChaseSearchContext.ArmAnimation.Play(ARM_INTRO_ANIM);

        m_IntroTimer.IsHandlingPauseManager = true;
        m_IntroTimer.m_OnDone = OnTimerIntroDone;
        m_IntroTimer.Start(m_ChaseSearchContext.BodyAnimation[BODY_INTRO_ANIM].length);
    }

    public override void UpdateState()
    {
        base.UpdateState();
        m_IntroTimer.Update();
    }

    protected virtual void OnTimerIntroDone()
    {
        m_ChaseSearchContext.BodyAnimation.Play(BODY_IDLE_ANIM);
        // Intro and idle use the same clip, so Play alone would carry on from where it is;
        // rewinding restarts it from the beginning.
        m_ChaseSearchContext.BodyAnimation[BODY_IDLE_ANIM].time = 0;
        m_ChaseSearchContext.ArmAnimation.Play(ARM_IDLE_ANIM);

        m_ChaseSearchContext.ArmController.Init(ARM_START_ANGLE_ATER_INTRO);

        m_NextStateID = eChaseSearchStateId.IDLE_STATE;
        m_IsDone = true;
    }
}
