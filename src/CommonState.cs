/*
 * No-op touch handlers, called by CommonContext on its current state, for subclasses to override.
 */
using UnityEngine;

public class CommonState : State
{
  #region Methods
	public virtual void OnTouchBegan(TouchEvent evt)
	{

	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{

	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{

	}
    #endregion
}
