using UnityEngine;
using Loot;

// NOTE: This context class model serves as the root context for every state within it
public class MorbotContext : Context
{
	#region Inner-classes

	public delegate void OnStunDelegate();

	#endregion Inner-classes

	public OnStunDelegate m_OnStunDelegate;

	[SerializeField]
	protected Animation m_Animation;
	public Animation Animation
	{
		get { return m_Animation; }
	}

	// Use this for initialization
	public virtual void Init()
	{
        // Only sets the unspawned state when no state exists yet, so repeated calls keep the
        // current state.
        if (m_CurrentState == null)
            SetCurrentState( eMorbotStateId.NOT_SPAWNED );
	}

	public virtual void SetVisible(bool visible = true)
	{
        gameObject.SetActive( visible );
	}

    public virtual void OnSpawned( eMorbotStateId startingState )
    {
        SetCurrentState( startingState );
    }

    public virtual bool IsStun() {

        // Needs a current state, so call after Init or OnSpawned.
        return m_CurrentState.StateId == eMorbotStateId.STUN_STATE;
    }

    public virtual void OnStun() {

        // The delegate is null when no listener is registered.
        if( m_OnStunDelegate != null )
            m_OnStunDelegate();
    }

}
