/*
 * Plays a stun sound loop for each morbot while it is stunned. The loop key includes the
 * GameObject's instance id, so morbots stunned together each own a separate loop.
 */
using System.Collections.Generic;
using UnityEngine;

public class MorbotStunState : MorbotState
{
  //------------------------------------------------------------------------
  [Tooltip("Must be Start, Loop, End SFX")]
  [SerializeField]    private    List<AudioClip>      m_StunSFXs = new List<AudioClip>();

  //------------------------------------------------------------------------
  public override void OnBegin()
  {
    base.OnBegin();

    PlayStunSFX();
  }

  //------------------------------------------------------------------------
  public override void OnEnd()
  {
    // base.OnEnd starts the end clip, and the loop stops right away rather than after that clip.
    base.OnEnd();

    StopStunSFX();
  }
  
  //------------------------------------------------------------------------
  public virtual void PlayStunSFX()
  {
    // Starts the loop only if this morbot's loop is not already playing, passing clips 0, 1 and 2.
    if( !AudioManager.Instance.IsLoopingSFXPlaying("MorbotStun"+gameObject.GetInstanceID()) )
      AudioManager.Instance.PlayLoopingSFX( "MorbotStun"+gameObject.GetInstanceID(), m_StunSFXs[0], m_StunSFXs[1], m_StunSFXs[2] );
  }

  //------------------------------------------------------------------------
  public virtual void StopStunSFX()
  {
    if( AudioManager.Instance.IsLoopingSFXPlaying("MorbotStun"+gameObject.GetInstanceID()) )
      AudioManager.Instance.StopLoopingSFX( "MorbotStun"+gameObject.GetInstanceID(), true );
  }
}
