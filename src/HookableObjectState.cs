/*
 * Base state for hookable objects. Awake copies the ID chosen in the inspector into StateId.
 * AssignContext keeps a typed reference to the context only when it is a hookable object context;
 * otherwise the reference stays unset.
 */
using UnityEngine;

public class HookableObjectState : State
{
    #region Variables

    [TypeSafeEnum(typeof(eHookableObjectStateId))]
    public string m_HookableObjectStateId;

    protected HookableObjectContext m_HookableObjectContext;

    #endregion

    #region MonoBehaviour methods

    protected virtual void Awake()
    {
        StateId = m_HookableObjectStateId;
    }

    #endregion

    #region State implementation

    public override void AssignContext(Context context)
    {
        // Always call base method
        base.AssignContext(context);

        if (context is HookableObjectContext)
		{
			m_HookableObjectContext = m_CurrentContext as HookableObjectContext;
		}
	}
	#endregion
}
