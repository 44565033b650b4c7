/// <summary>
/// Move the arrow UI that reveals a component
/// </summary>
using System;
using System.Collections;
using UnityEngine;

public class RevealCursor : MonoBehaviour
{
    public const float CURSOR_TIME = 0.35f;

	protected Action m_OnTargetReached;

    /// <summary>
    /// Move the cursor UI to a new location
    /// </summary>
    public virtual void MoveTo(Vector3 position, Action onTargetReached = null)
    {
		// A new move replaces any pending callback, so only the latest move's callback fires.
		m_OnTargetReached = onTargetReached;

		Hashtable animationArgs = new Hashtable();
		animationArgs.Add("position", position);
		animationArgs.Add("time", CURSOR_TIME);
		animationArgs.Add("easetype", iTween.EaseType.linear);
		// iTween calls this method by name on this object, so renaming OnTargetReached silently
		// stops the callback.
		animationArgs.Add("oncomplete", "OnTargetReached");
		animationArgs.Add("oncompletetarget", gameObject);

		iTween.MoveTo(gameObject, animationArgs);
    }

    /// <summary>
    /// Call our target reached callback
    /// </summary>
    protected void OnTargetReached()
	{
		if ( m_OnTargetReached != null )
		{
			Action onTargetReached = m_OnTargetReached;
			// Clearing it here keeps each callback to at most one call per move.
			m_OnTargetReached = null;
			onTargetReached();
		}
	}
}
