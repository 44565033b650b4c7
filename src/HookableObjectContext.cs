/*
 * Holds a hookable object's collider, animation controller and hints, and wraps its state machine.
 * Init resets the animation and enters the normal state, OnHooked and OnCaught switch to the
 * hooked and caught states, and the Is methods test the current state.
 */
using UnityEngine;

public class HookableObjectContext : Context
{
    #region Variables

    [SerializeField]
    protected MinigameTargettableObject m_Collider;

    [SerializeField]
    protected PuppetAnimation.AnimationController m_AnimationController;
    public PuppetAnimation.AnimationController AnimationController
    {
        get { return m_AnimationController; }
    }

    [SerializeField]
    protected BaseHint m_Hint;
    public BaseHint Hint
    {
        get { return m_Hint; }
    }

    [SerializeField]
    protected HandTapHint m_HandTapHint;
    public HandTapHint HandTapHint
    {
        get { return m_HandTapHint; }
    }

	#endregion

	#region Publics and Internals

	public virtual void Init()
	{
		// Set the animation to idle state
		if (m_AnimationController != null)
		{
			m_AnimationController.Initialize();
		}

		// Reset the state to normal
		SetCurrentState(eHookableObjectStateId.NORMAL_STATE);
	}
    
    /// <summary>
    /// Each state test returns false while no state has been set yet.
    /// </summary>
    public virtual bool IsInNormalState()
    {
		return m_CurrentState != null && m_CurrentState.StateId == eHookableObjectStateId.NORMAL_STATE;	
    }

	public virtual bool IsHooked()
	{
        return m_CurrentState != null && m_CurrentState.StateId == eHookableObjectStateId.HOOKED_STATE;
    }

	public virtual bool IsCaught()
	{
        return m_CurrentState != null && m_CurrentState.StateId == eHookableObjectStateId.CAUGHT_STATE;
	}

    /// <summary>
    /// Hit testing goes entirely through the bounds of the targettable collider.
    /// </summary>
    public virtual bool OverlapPoint(Vector3 point)
    {
        return m_Collider.IsInBounds(point);
    }

	public virtual void OnHooked()
	{
        SetCurrentState(eHookableObjectStateId.HOOKED_STATE);
	}

	public delegate void OnHookedAnimationDoneDelegate();
	/// <summary>
	/// Raised by the hooked state when its hooking timer ends; a null delegate is skipped.
	/// </summary>
	public OnHookedAnimationDoneDelegate m_OnHookedAnimationDone;
	public virtual void OnHookedAnimationDone()
	{
        if (m_OnHookedAnimationDone != null)
        {
            m_OnHookedAnimationDone();
        }
    }

	/// <summary>
	/// The caught state is what AreAllObjectivesAccomplished counts toward completion.
	/// </summary>
	public virtual void OnCaught()
	{
        SetCurrentState(eHookableObjectStateId.CAUGHT_STATE);
	}

	#endregion
}
