/*
 * Stuns the robot for STUNNING_TIME (3 s), then plays the recovery clip and hands over to the
 * walking state. Touches stay disabled from OnBegin until OnEnd, and the walking sound stops on
 * entry. The stun clips and the looping "Stun" sound start only when neither stun clip is already
 * playing. The stun and clip timers advance in UpdateState, while the voice-line cooldown timer
 * advances in Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeatwaveSprayStunState : HeatwaveSprayState
{
  //------------------------------------------------------------------------
  protected const string        START_STUN_ANIMATION  = "walk_to_stun";
  protected const string        STUN_LOOP_ANIMATION   = "stun_cycle";
  protected const string        END_STUN_ANIMATION    = "Stun_to_walk";

  protected const float         STUNNING_TIME         = 3f;

  protected float               m_ClipTime    = 0f;
  protected Timer               m_StunTimer   = new Timer( STUNNING_TIME );
  protected Timer               m_ClipTimer   = new Timer( 0f );

  [SerializeField]  protected List<AudioClip>   m_StuntSFXs   = new List<AudioClip>();

  protected Timer               m_StunnedVOTimer    = new Timer( 0f );
  protected bool                m_CanPlayStunnedVO  = true;

  //------------------------------------------------------------------------
  public override void OnBegin()
  {
    base.OnBegin();

    MinigameController.Instance.DisableTouches();

    // Resetting WalkingFrame makes the following walk state start its clip from time 0 when it
    // restarts that clip.
    m_HeatwaveSprayContext.WalkingFrame = 0f;
    m_HeatwaveSprayContext.StopWalkSFX();

    // Play stunning animation
    if( !m_HeatwaveSprayContext.HeatwaveAnimation.IsPlaying(START_STUN_ANIMATION) &&
        !m_HeatwaveSprayContext.HeatwaveAnimation.IsPlaying(STUN_LOOP_ANIMATION) )
    {
      m_HeatwaveSprayContext.HeatwaveAnimation.Play( START_STUN_ANIMATION );
      m_HeatwaveSprayContext.HeatwaveAnimation.PlayQueued( STUN_LOOP_ANIMATION );
      PlayStunSFX();
    }

    // The voice line plays at most once per 12 s: the flag drops here and OnStunVOTimerDone raises
    // it again when the timer ends, even if more stuns happen meanwhile.
    if( m_CanPlayStunnedVO )
    {
      // Cody VO
      CodyController.Instance.Play( "TUTO_HW_SPRAY_08", CodyController.eAnimationType.Idle, false, true );
      m_StunnedVOTimer.m_OnDone = OnStunVOTimerDone;
      m_StunnedVOTimer.IsHandlingPauseManager = true;
      m_StunnedVOTimer.Start( 12f );
      m_CanPlayStunnedVO = false;
    }

    m_StunTimer.m_OnDone = StopStun;
    m_StunTimer.Start();
  }

  //------------------------------------------------------------------------
  public override void OnEnd()
  {
    base.OnEnd();

    MinigameController.Instance.EnableTouches();
  }

  //------------------------------------------------------------------------
  protected virtual void Update()
  {
    m_StunnedVOTimer.Update();
  }

  //------------------------------------------------------------------------
  public override void UpdateState()
  {
    base.UpdateState();

    m_StunTimer.Update();
    m_ClipTimer.Update();
  }

  //------------------------------------------------------------------------
  protected virtual void StopStun()
  {
    // The callback is detached, so the stun timer keeps no link to StopStun until OnBegin sets it
    // again.
    m_StunTimer.m_OnDone = null;

    if( !m_HeatwaveSprayContext.HeatwaveAnimation.IsPlaying(END_STUN_ANIMATION) )
      m_HeatwaveSprayContext.HeatwaveAnimation.Play( END_STUN_ANIMATION );

    AudioManager.Instance.StopLoopingSFX( "Stun", true );

    // The clip timer lasts as long as the recovery clip, so a 0.8 s clip ends the state 3.8 s
    // after the stun began.
    m_ClipTime = m_HeatwaveSprayContext.HeatwaveAnimation.GetClip( END_STUN_ANIMATION ).length;
    m_ClipTimer.m_OnDone = OnEndStunAnimation;
    m_ClipTimer.Start( m_ClipTime );
  }

  //------------------------------------------------------------------------
  protected virtual void OnEndStunAnimation()
  {
    NextStateID = eHeatwaveSprayStateId.WALKING_STATE;
    m_IsDone = true;
  }

  //------------------------------------------------------------------------
  protected virtual void PlayStunSFX()
  {
    // The loop starts only when exactly three clips are set and no "Stun" loop is playing; any
    // other count plays no stun sound.
    if( m_StuntSFXs.Count == 3 && !AudioManager.Instance.IsLoopingSFXPlaying("Stun") )
      AudioManager.Instance.PlayLoopingSFX( "Stun", m_StuntSFXs[0], m_StuntSFXs[1], m_StuntSFXs[2], 1f, true );
  }

  //------------------------------------------------------------------------
  protected virtual void OnStunVOTimerDone()
  {
    m_CanPlayStunnedVO = true;
  }
}
