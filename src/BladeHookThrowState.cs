/*
 * Moves the blade hook toward a target point on each update and then redraws the cord. While the
 * shared blade hook context holds a hookable, the target is re-read from that hookable's position.
 * Once the hook is within 2 units of the target, the state picks the catch state if a hookable is
 * set, or the reel state if not, and marks itself done.
 */
using UnityEngine;

public class BladeHookThrowState : BladeHookState
{
    protected const float MIN_TARGET_DISTANCE_THRESHOLD = 2f;

    protected Vector3 m_TargetPosition;
    public Vector3 TargetPosition
    {
        get { return m_TargetPosition; }
        set { m_TargetPosition = value; }
    }

    #region Event Handling
    public override void UpdateState()
    {
        base.UpdateState();

        // Follow the hookable if necessary
        if (m_BladeHookContext.Hookable != null)
        {
            // This overwrites any TargetPosition assigned from outside on every frame while a
            // hookable is set, so a moving object is chased.
            m_TargetPosition = m_BladeHookContext.Hookable.transform.position;
        }

        // Move the hook toward the target
        MoveHookTowardTarget();

        // Update the cord's appearance
        m_BladeHookContext.DrawCord();
    }
    #endregion

    #region Publics and Internals
    protected virtual void MoveHookTowardTarget()
    {
        // Move te hook toward the target
        Vector3 newTargetPosition = new Vector3(m_TargetPosition.x, m_TargetPosition.y, m_BladeHookContext.Hook.transform.position.z);
        // MoveTowards never overshoots: with a HookSpeed of 20 and a 0.05 s frame, the hook moves
        // at most 1 unit and lands exactly on the target when it is closer than that. The target
        // keeps the hook's own z, so the hook only travels in the x-y plane.
        m_BladeHookContext.Hook.transform.position = Vector3.MoveTowards(	m_BladeHookContext.Hook.transform.position,
                                                                            newTargetPosition,
                                                                            m_BladeHookContext.HookSpeed * Time.deltaTime    );

        // If hook is close to the hookable, control the next state
        if (Vector3.Distance(m_BladeHookContext.Hook.transform.position, newTargetPosition) <= MIN_TARGET_DISTANCE_THRESHOLD)
        {
            // The hookable is checked on arrival, not at launch, so a hookable set or cleared
            // during the flight decides the next state.
            if (m_BladeHookContext.Hookable != null)
            {
                m_NextStateID = eBladeHookStateId.CATCH_STATE;
            }
            else
            {
                m_NextStateID = eBladeHookStateId.REEL_STATE;
            }

            m_IsDone = true;
        }
    }
    #endregion
}
