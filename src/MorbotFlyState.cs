using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flight in: a looping fly sound keyed to this robot, then a landing sound when the state ends.
/// </summary>
public class MorbotFlyState : MorbotState
{
  [SerializeField]  protected  List<AudioClip>    m_FlyingSFXs    = new List<AudioClip>();
  [SerializeField]  protected  List<AudioClip>    m_LandingSFXs   = new List<AudioClip>();

  //------------------------------------------------------------------------
  public override void OnBegin()
  {
    base.OnBegin();

    PlayFlyingSFX();
  }

  //------------------------------------------------------------------------
  public override void OnEnd()
  {
    base.OnEnd();

    PlayLandingSFX();
  }

  //------------------------------------------------------------------------
  protected virtual void PlayFlyingSFX()
  {
    // The list holds groups of three clips; r picks among them. For example, 6 clips give r as 0
    // or 1, read as 3r, 3r+1 and 3r+2. Fewer than 3 clips indexes past the end.
    int r = Random.Range( 0, m_FlyingSFXs.Count/3 );
    AudioManager.Instance.PlayLoopingSFX( "Fly"+gameObject.GetInstanceID(), m_FlyingSFXs[ 3*r ], m_FlyingSFXs[ 3*r+1 ], m_FlyingSFXs[ 3*r+2 ] );
  }

  //------------------------------------------------------------------------
  protected virtual void PlayLandingSFX()
  {
    // The instance id in the key keeps each robot's fly loop separate, so one landing only stops
    // its own loop.
    AudioManager.Instance.StopLoopingSFX( "Fly"+gameObject.GetInstanceID() );
    AudioManager.Instance.PlayRandomSFX( m_LandingSFXs.ToArray() );
  }
}
