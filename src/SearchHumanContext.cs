/*
 * Defines the ids for a search human's states and the context that holds its sprite, path and
 * shine ratio. The context starts in the non-visible state, moves to idle when spawned, and
 * forwards light events to whichever SearchHumanState is current. The rescued state calls
 * OnRescued, which raises the rescue delegate.
 */
using UnityEngine;

public class eSearchHumanStateId : TypeSafeEnum
{
	public static readonly eSearchHumanStateId NON_VISIBLE_STATE = new eSearchHumanStateId();
	public static readonly eSearchHumanStateId IDLE_STATE = new eSearchHumanStateId();
	public static readonly eSearchHumanStateId UNDER_LIGHT_STATE = new eSearchHumanStateId();
	public static readonly eSearchHumanStateId ESCAPING_STATE = new eSearchHumanStateId();
	public static readonly eSearchHumanStateId RESCUED_STATE = new eSearchHumanStateId();

	public static implicit operator eSearchHumanStateId(string value)
	{
		// Lets a string id be turned into this type through the base class's lookup.
		return ImplicitOperator(value) as eSearchHumanStateId;
	}
}

/// <summary>
/// Container for all generic search human data
/// </summary>
public class SearchHumanContext : Context
{

	#region Variables

	/// <summary>
	/// Invoked once per OnRescued call, which the rescued state makes as it begins.
	/// </summary>
	public OnRescuedDelegate m_OnRescuedDelegate;

	#region Serializable

	[SerializeField]
	private GameObject m_Sprite;


	[SerializeField]
	private MovementPath m_MovementPath;

	#endregion Serializable

	/// <summary>
	/// A value from 0 to 1, kept in range by the ShinedRatio setter.
	/// </summary>
	protected float m_ShinedRatio;

	#endregion Variables

	#region Properties

	public float ShinedRatio
	{
		get{ return m_ShinedRatio; }
		// Clamping makes the exact 1 and 0 checks in the under-light state reachable. For example,
		// 0.98 + 0.05 becomes exactly 1, not 1.03.
		set{ m_ShinedRatio = Mathf.Clamp01(value); }
	}

	public MovementPath MovementPath
	{
		get{ return m_MovementPath; }
		set{ m_MovementPath = value; }
	}

	#endregion Properties

	#region Methods

	public virtual void Init()
	{
		SetCurrentState(eSearchHumanStateId.NON_VISIBLE_STATE);
	}

	public virtual void SetVisible(bool visible = true)
	{
		m_Sprite.SetActive(visible);
	}

	public virtual void OnSpawned()
	{
		SetCurrentState(eSearchHumanStateId.IDLE_STATE);
	}

	public virtual bool IsIdle()
	{
		// Both checks need a current state; Init sets one.
		return m_CurrentState.StateId == eSearchHumanStateId.IDLE_STATE;
	}

	public virtual bool IsRescued()
	{
		return m_CurrentState.StateId == eSearchHumanStateId.RESCUED_STATE;
	}

	#region EVENT LISTENER

	public virtual void OnLightShining()
	{
		if(m_CurrentState != null)
		{
			(m_CurrentState as SearchHumanState).OnLightShining();
		}
	}

	public virtual void OnLightNotShining()
	{
		if(m_CurrentState != null)
		{
			(m_CurrentState as SearchHumanState).OnLightNotShining();
		}
	}

	public virtual void OnRescued()
	{
		if(m_OnRescuedDelegate != null)
		{
			// The null check lets a human be rescued even when nothing has subscribed.
			m_OnRescuedDelegate();
		}
	}

	#endregion EVENT LISTENER

	#endregion Methods

	#region Delegates

	public delegate void OnRescuedDelegate();

	#endregion Delegates
}
