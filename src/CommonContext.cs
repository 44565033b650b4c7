/*
 * Forwards touch begin, move and end events to the current state, cast to CommonState, and does
 * nothing while no state is set; Init and OnMiniGameFinished are empty hooks for subclasses to
 * override.
 */
using UnityEngine;
using DG.Tweening;

public class CommonContext : Context
{
  #region Methods

	public virtual void Init()
	{	
	}

	public virtual void OnTouchBegan(TouchEvent evt)
	{
		if(m_CurrentState != null)
		{
			(m_CurrentState as CommonState).OnTouchBegan(evt);
		}
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		if(m_CurrentState != null)
		{
			(m_CurrentState as CommonState).OnTouchMoved(evt);
		}
	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{
		if(m_CurrentState != null)
		{
			(m_CurrentState as CommonState).OnTouchEnded(evt);
		}
	}

	protected virtual void OnMiniGameFinished()
	{

	}
	#endregion
}
