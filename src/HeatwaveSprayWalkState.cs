/// <summary>
/// Plays the walk clip backwards at double speed from the saved WalkingFrame and starts the walking
/// sound. On exit it saves the walk_cycle clip time, so the next walk state resumes where this one
/// stopped.
/// </summary>
public class HeatwaveSprayWalkState : HeatwaveSprayState
{
  protected const string WALK_ANIMATION = "walk_cycle";

  //------------------------------------------------------------------------
  public override void OnBegin()
  {
    base.OnBegin();
    m_HeatwaveSprayContext.PlayWalkingSFX();

    // Skipping when the clip is already playing keeps it running across a switch between walk
    // states.
    if( !m_HeatwaveSprayContext.HeatwaveAnimation.IsPlaying(m_Animation) )
    {
      // Retourner l'animation //
      m_HeatwaveSprayContext.HeatwaveAnimation[m_Animation].speed = -2f;
      m_HeatwaveSprayContext.HeatwaveAnimation[m_Animation].time = m_HeatwaveSprayContext.WalkingFrame;
      m_HeatwaveSprayContext.HeatwaveAnimation.Play(m_Animation);
    }
  }

  //------------------------------------------------------------------------
  public override void OnEnd()
  {
    base.OnEnd();

    // On keep le temps de l'animation pour le play au frame d'avant //
    m_HeatwaveSprayContext.WalkingFrame = m_HeatwaveSprayContext.HeatwaveAnimation[WALK_ANIMATION].time;
  }
}
