/*
 * Idle state of the helicopter. Unless the context is patrolling, each touch is turned into a
 * world point and handed to the GOTO state as its target, and this state then marks itself done.
 * It also picks a voice hint that fits what the hook carries or what is left to grab, and it
 * reports the end of the hint back to the context.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelicopterIdleState : HelicopterState {

    /// <summary>
    /// Last-played indices, one per hint category, are passed by ref so that each category avoids
    /// repeating its previous line.
    /// </summary>
    protected int m_LastIdleHintIndexIfContainsHuman;
    protected int m_LastIdleHintIndexIfContainsMorbot;

    protected int m_LastIdleHintIndexIfMustGrabHuman;
    protected int m_LastIdleHintIndexIfMustGrabMorbot;

	private Camera m_Camera;

    [SerializeField]
	protected List<string> m_HintsIfContainsHuman = new List<string>();
    [SerializeField]
	protected List<string> m_HintsIfContainsMorbot = new List<string>();
    [SerializeField]
	protected List<string> m_HintsIfContainsIfMustGrabHuman = new List<string>();
    [SerializeField]
	protected List<string> m_HintsIfContainsIfMustGrabMorbot = new List<string>();
    
	public override void OnBegin()
	{
		base.OnBegin();
		// The camera is cached here, so the touch handlers depend on OnBegin having run first.
		m_Camera = MiniGameCameraHandler.MainCamera;
	}

	public override void OnTouchBegan(TouchEvent evt)
    {
		if (m_HelicopterContext.IsPatrolling) {
			return;
		}
		base.OnTouchBegan(evt);
		Vector3 target = m_Camera.ScreenToWorldPoint(evt.position);
		MoveHelicopterTo(target);
	}

	public override void OnTouchMoved(TouchEvent evt)
    {
		if (m_HelicopterContext.IsPatrolling) {
			return;
		}
		base.OnTouchMoved(evt);
		Vector3 target = m_Camera.ScreenToWorldPoint(evt.position);
		MoveHelicopterTo(target);
	}

	public override void PlayVOHint()
    {
		base.PlayVOHint();
		// Hint priority is a human on the hook, then a morbot on the hook, then morbots still
		// listed by the lift controller, and otherwise the grab-human hints.
		if (m_HelicopterContext.HookContainsHuman)
        {
			if(m_HintsIfContainsHuman.Count > 0)
            {
				VOController.Instance.PlayRandomVONotSameTwiceInARow(m_HintsIfContainsHuman.ToArray(), ref m_LastIdleHintIndexIfContainsHuman, true, false, 0f, null, OnVOHintEnded);
			}
            else
            {
				// An empty hint list still calls OnVOHintEnded, so the context is told that the
				// hint is over.
				OnVOHintEnded();
			}
		}
        else if(m_HelicopterContext.HookContainsMorbot)
        {
			if(m_HintsIfContainsMorbot.Count > 0)
            {
				VOController.Instance.PlayRandomVONotSameTwiceInARow(m_HintsIfContainsMorbot.ToArray(), ref m_LastIdleHintIndexIfContainsMorbot, true, false, 0f, null, OnVOHintEnded);
			}
            else
            {
				OnVOHintEnded();
			}
		}
        else if(m_HelicopterContext.LiftController.Morbots.Count > 0)
        {
			if(m_HintsIfContainsIfMustGrabMorbot.Count > 0)
            {
				VOController.Instance.PlayRandomVONotSameTwiceInARow(m_HintsIfContainsIfMustGrabMorbot.ToArray(), ref m_LastIdleHintIndexIfMustGrabMorbot, true, false, 0f, null, OnVOHintEnded);
			}
            else
            {
				OnVOHintEnded();
			}
		}
        else if(m_HintsIfContainsIfMustGrabHuman.Count>0)
        {
            VOController.Instance.PlayRandomVONotSameTwiceInARow(m_HintsIfContainsIfMustGrabHuman.ToArray(), ref m_LastIdleHintIndexIfMustGrabHuman, true, false, 0f, null, OnVOHintEnded);
        }
        else
        {
            OnVOHintEnded();
        }
    }

    public virtual void MoveHelicopterTo(Vector3 position)
    {

		// GOTO_STATE must be a HelicopterGoToState; otherwise the as-cast yields null and the next
		// line throws.
		HelicopterGoToState goTo = m_HelicopterContext.GetState(eHelicopterStateId.GOTO_STATE) as HelicopterGoToState;
        goTo.Target = position;
        m_NextStateID = eHelicopterStateId.GOTO_STATE;
        m_IsDone = true;
    }
}
