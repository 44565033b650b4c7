/*
 * Base for the chase search states. Awake copies the inspector-set id into StateId, AssignContext
 * caches the context typed as ChaseSearchContext, and two hooks, empty here, let the context
 * report a completed shine or a rescue to whichever state is current.
 */
using UnityEngine;
using static TypeSafeEnum;

public class ChaseSearchState : CommonState
{ 
    [TypeSafeEnum(typeof(eChaseSearchStateId))]
    public string m_ChaseSearchStateId;

    protected ChaseSearchContext m_ChaseSearchContext;

    protected virtual void Awake()
    {
        StateId = m_ChaseSearchStateId;
    }

    public override void AssignContext(Context context)
    {
        base.AssignContext(context);

        if (context is ChaseSearchContext)
        {
            // Uses m_CurrentContext as set by the base call; if the context is another type the
            // field is left unchanged.
            m_ChaseSearchContext = m_CurrentContext as ChaseSearchContext;
        }
    }

    public virtual void OnHumanShineCompleted(HumanContext humanContext)
    { }

    public virtual void OnHumanRescued()
    { }
}
