/*
 * Base for all boulder states. At Awake it copies the state id chosen in the inspector into
 * StateId, and it caches the context as a BoulderSonar. OnAnimationFinished is an empty hook that
 * subclasses override.
 */
using UnityEngine;

public class BoulderSonarState : State
{
    [TypeSafeEnumAttribute( typeof(BoulderSonarStateId) )]
    public string           m_BoulderSonarStateId       = null;

    protected BoulderSonar  m_BoulderSonar              = null;

    protected virtual void Awake()
    {
        StateId = m_BoulderSonarStateId;
    }

    public override void AssignContext(Context context)
    {
        base.AssignContext(context);
        // If the context is not a BoulderSonar, m_BoulderSonar stays null, and subclass calls on
        // it will fail.
        if( context is BoulderSonar )
        {
            m_BoulderSonar = m_CurrentContext as BoulderSonar;
        }
    }

    public virtual void OnAnimationFinished(string animationName)
    {
    }
}
