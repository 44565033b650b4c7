/*
 * Animates the searchlight while no finger is down. After a one-second wait the light either
 * slides 40 units right and 280 down (when it is above the context and within 260 units of it) or
 * stays put. It then sways 20 units left and right with a small random vertical jitter, chaining
 * iTween ValueTo tweens through oncomplete. Each tween update goes through the context's clamping
 * TouchedWorldPosition setter and MoveLight. A touch switches to the moving state, and a fully
 * shone human hands over to rescuing.
 */
using UnityEngine;
using System.Collections;
using static TypeSafeEnum;

public class ChaseSearchIdleState : ChaseSearchState
{
    public readonly Vector3 LIGHT_IDLE_OFFSET = new Vector3(40, -280, 0);
    public const float IDLE_WAIT_DURATION = 1f;

    /// <summary>
    /// Ticked manually in UpdateState; its expiry picks the idle movement in OnWaitTimerEnded.
    /// </summary>
    private Timer m_WaitTimer = new Timer(IDLE_WAIT_DURATION, false);
    /// <summary>
    /// Centre of the sway; every swing is measured from this point, so the light rocks around it
    /// rather than drifting.
    /// </summary>
    private Vector3 m_CurrentLightPosition;
    private bool m_MoveRight = false;

    public override void OnBegin()
    {
        base.OnBegin();

        m_ChaseSearchContext.SearchLight.ShowLight();
        m_WaitTimer.m_OnDone = OnWaitTimerEnded;
        m_WaitTimer.Start();
        // Reset so the first swing after entering the state always goes left.
        m_MoveRight = false;
    }

    public override void OnEnd()
    {
        base.OnEnd();

        m_WaitTimer.Stop();
        // Stops the tween chain on this object so no more MoveLight or DoLightIdleMovement
        // callbacks fire after leaving idle.
        iTween.Stop(gameObject);
    }

    public override void OnTouchBegan(TouchEvent evt)
    {
        base.OnTouchBegan(evt);

        m_NextStateID = eChaseSearchStateId.MOVING_STATE;
        m_IsDone = true;
    }

    public override void OnTouchMoved(TouchEvent evt)
    {
        base.OnTouchMoved(evt);

        m_NextStateID = eChaseSearchStateId.MOVING_STATE;
        m_IsDone = true;
    }

    public override void UpdateState()
    {
        base.UpdateState();

        m_WaitTimer.Update();
        // Checks the shine on every frame, so a human can be found even while the light drifts
        // unattended.
        m_ChaseSearchContext.OnLightShining();
    }

    protected void OnWaitTimerEnded()
    {
        // Example: context at (0,0) and light at (100,150): y 150 >= 0 and the distance is about
        // 180, which is within 260, so the light first moves to (140,-130).
        if (m_ChaseSearchContext.TouchedWorldPosition.y >= m_ChaseSearchContext.transform.position.y
            && Vector3.Distance(m_ChaseSearchContext.transform.position, m_ChaseSearchContext.TouchedWorldPosition) <= 260f)
        {
            m_CurrentLightPosition = m_ChaseSearchContext.TouchedWorldPosition + LIGHT_IDLE_OFFSET;
            MoveLightInFrontOfChase();
        }
        else
        {
            m_CurrentLightPosition = m_ChaseSearchContext.TouchedWorldPosition;
            DoLightIdleMovement();
        }
    }

    /// <summary>
    /// Tweens from the current light position to the offset point over 2.5 s, then starts the sway
    /// via oncomplete.
    /// </summary>
    protected void MoveLightInFrontOfChase()
    {
        Hashtable moveLightContext = new Hashtable();
        moveLightContext.Add("from", m_ChaseSearchContext.TouchedWorldPosition);
        moveLightContext.Add("to", m_CurrentLightPosition);
        moveLightContext.Add("time", 2.5f);
        moveLightContext.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveLightContext.Add("onupdate", "MoveLight");
        moveLightContext.Add("onupdatetarget", gameObject);
        moveLightContext.Add("oncomplete", "DoLightIdleMovement");
        moveLightContext.Add("oncompletetarget", gameObject);

        iTween.ValueTo(gameObject, moveLightContext);
    }

    /// <summary>
    /// Returns while patrolling, which ends the tween chain. Each tween starts at the light's
    /// current position and ends 20 units left or right of m_CurrentLightPosition with a vertical
    /// offset between -10 and 10; oncomplete calls back here with the direction flipped.
    /// </summary>
    protected void DoLightIdleMovement()
    {
        if(m_ChaseSearchContext.IsPatrolling == true)
        {
            return;
        }

        Vector3 destination;

        if (m_MoveRight == true)
        {
            destination = m_CurrentLightPosition + new Vector3(20, Random.Range(10f, -10f), 0);
        }
        else
        {
            destination = m_CurrentLightPosition + new Vector3(-20, Random.Range(10f, -10f), 0);
        }

        Hashtable moveLightContext = new Hashtable();
        moveLightContext.Add("from", m_ChaseSearchContext.TouchedWorldPosition);
        moveLightContext.Add("to", destination);
        moveLightContext.Add("time", 2.5f);
        moveLightContext.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveLightContext.Add("onupdate", "MoveLight");
        moveLightContext.Add("onupdatetarget", gameObject);
        moveLightContext.Add("oncomplete", "DoLightIdleMovement");
        moveLightContext.Add("oncompletetarget", gameObject);

        m_MoveRight = !m_MoveRight;

        iTween.ValueTo(gameObject, moveLightContext);
    }

    /// <summary>
    /// Target of the iTween "onupdate" callback, receiving the tweened Vector3 each step.
    /// </summary>
    protected void MoveLight(Vector3 position)
    {
        m_ChaseSearchContext.TouchedWorldPosition = position;
        m_ChaseSearchContext.MoveLight();
    }

    public override void OnHumanShineCompleted(HumanContext humanContext)
    {
        base.OnHumanShineCompleted(humanContext);

        // The rescuing state is given the human before the switch, because it reads HumanContext
        // as soon as it begins.
        ChaseSearchRescuingState rescuingState = m_ChaseSearchContext.GetState(eChaseSearchStateId.RESCUING_STATE) as ChaseSearchRescuingState;
        rescuingState.HumanContext = humanContext;

        m_NextStateID = eChaseSearchStateId.RESCUING_STATE;
        m_IsDone = true;
    }
}
