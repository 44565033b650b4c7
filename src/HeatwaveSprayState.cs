/*
 * Base for the Heatwave robot's spray states: it sets the state id from a serialized value and
 * keeps a typed HeatwaveSprayContext that subclasses use for animation, sound and spraying.
 */
using UnityEngine;

public class HeatwaveSprayState : CommonState
{
  //------------------------------------------------------------------------
  [TypeSafeEnum( typeof(eHeatwaveSprayStateId) )]       public string                       m_HeatwaveSprayStateId;

  protected HeatwaveSprayContext                        m_HeatwaveSprayContext;

  [SerializeField]            protected string          m_Animation;

  //---------------------------------------------------------------
  protected virtual void Awake()
  {
    StateId = m_HeatwaveSprayStateId;
  }

  //---------------------------------------------------------------
  public override void AssignContext(Context context)
  {
    base.AssignContext(context);

    // Any other context type leaves m_HeatwaveSprayContext unchanged.
    if (context is HeatwaveSprayContext)
      m_HeatwaveSprayContext = m_CurrentContext as HeatwaveSprayContext;
  }
}
