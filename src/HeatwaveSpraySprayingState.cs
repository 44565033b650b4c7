/*
 * Sprays at each touch-move position while the state is active. Spray audio starts on entry, and
 * both the spray and its audio stop on exit.
 */
using UnityEngine;

public class HeatwaveSpraySprayingState : HeatwaveSprayState
{
  //---------------------------------------------------------------
  [SerializeField]  protected float         m_SpraySFXVolume = 1.0f;

  //---------------------------------------------------------------
  public override void OnTouchMoved(TouchEvent evt)
  {
    base.OnTouchMoved(evt);

    // Only the x and y of the touch position are passed to Spray.
    Vector2 position = new Vector2( evt.position.x, evt.position.y );
    m_HeatwaveSprayContext.Spray( position );
  }

  //---------------------------------------------------------------
  public override void OnEnd()
  {
    base.OnEnd();

    m_HeatwaveSprayContext.StopSpray();
    m_HeatwaveSprayContext.StopSpaySfx();
  }

  //---------------------------------------------------------------
  public override void OnBegin()
  {
    base.OnBegin();

    // Zeroing WalkingFrame makes the next walk state start its reversed clip from time 0.
    m_HeatwaveSprayContext.WalkingFrame = 0f;
    m_HeatwaveSprayContext.PlaySpraySfx(m_SpraySFXVolume);
    // An already playing clip is left running rather than restarted.
    if( !m_HeatwaveSprayContext.HeatwaveAnimation.IsPlaying(m_Animation) )
      m_HeatwaveSprayContext.HeatwaveAnimation.Play(m_Animation);
  }
}
