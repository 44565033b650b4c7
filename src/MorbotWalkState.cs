/*
 * Loops a single walking sound per morbot while it is in the walking state, keyed by "Walk" plus
 * the instance id so each morbot's loop can be stopped on its own.
 */
using UnityEngine;

public class MorbotWalkState : MorbotState
{
  [SerializeField]  protected  AudioClip          m_WalkingSFX;

  //------------------------------------------------------------------------
  public override void OnBegin()
  {
    base.OnBegin();

    PlayWalkingSFX();
  }

  //------------------------------------------------------------------------
  public override void OnEnd()
  {
    base.OnEnd();

    StopWalkSFX();
  }

  //------------------------------------------------------------------------
  protected virtual void PlayWalkingSFX()
  {
    // The loop is not restarted if this morbot's loop is already playing; it plays at volume 1,
    // looping.
    if( !AudioManager.Instance.IsLoopingSFXPlaying("Walk"+gameObject.GetInstanceID()) )
      AudioManager.Instance.PlayLoopingSFX( "Walk"+gameObject.GetInstanceID(), m_WalkingSFX, 1f, true );
  }

  //------------------------------------------------------------------------
  protected virtual void StopWalkSFX()
  {
    AudioManager.Instance.StopLoopingSFX( "Walk"+gameObject.GetInstanceID() );
  }
}
