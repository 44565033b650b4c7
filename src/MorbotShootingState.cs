/*
 * After the start clip, plays the looping clip at 1.5x speed and, when its timer ends, fires
 * m_OnAnimationDone and then a random shooting sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class MorbotShootingState : MorbotState
{
  [SerializeField]  protected  List<AudioClip>    m_ShootSFXs = new List<AudioClip>();

  //------------------------------------------------------------------------
  protected override void OnStartAnimationDone()
  {
    m_AnimationTimer.m_OnDone = null;
    if (!string.IsNullOrEmpty(m_LoopingAnimationClipId))
    {
      if (m_Morbot.Animation != null)
      {
        // PlayAnimation still times the loop by the clip's own length, which this speed does not
        // shorten.
        m_Morbot.Animation[m_LoopingAnimationClipId].speed = 1.5f;
      }
      PlayAnimation(m_LoopingAnimationClipId, OnLoopAnimationDone);
    }
  }

  //------------------------------------------------------------------------
  protected virtual void OnLoopAnimationDone()
  {
    m_AnimationTimer.m_OnDone = null;
    if (m_OnAnimationDone != null)
    {
      m_OnAnimationDone();
      // The shooting sound plays only when a listener is set, and only after that listener has
      // run.
      PlayShootingSFX();
    }
  }
  
  //------------------------------------------------------------------------
  protected virtual void PlayShootingSFX()
  {
    AudioManager.Instance.PlayRandomSFX( m_ShootSFXs.ToArray() );
  }
}
