/// <summary>
/// Walking variant that also sprays: on top of the walking clip and sound from its base, it adds
/// full-volume spray audio on entry, sprays at each touch-move position, and stops the spray and
/// its audio on exit.
/// </summary>
public class HeatwaveSprayWalkSprayingState : HeatwaveSprayWalkState
{
  protected const string WALK_SPRAY_ANIMATION = "WalkCycle_Shoot";

  //------------------------------------------------------------------------
  public override void OnBegin()
  {
    base.OnBegin();
    m_HeatwaveSprayContext.PlaySpraySfx( 1f );
  }

  //------------------------------------------------------------------------
  public override void OnTouchMoved(TouchEvent evt)
  {
    base.OnTouchMoved(evt);

    m_HeatwaveSprayContext.Spray( evt.position );
  }

  //------------------------------------------------------------------------
  public override void OnEnd()
  {
    base.OnEnd();

    m_HeatwaveSprayContext.StopSpray();
    m_HeatwaveSprayContext.StopSpaySfx();
  }
}
