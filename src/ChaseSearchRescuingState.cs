/*
 * Follows one targeted human with the light. On entry it starts the flashing lights, plays a
 * random peek sound and turns off the finger offset so the light lands on the human's waist. Each
 * frame the arm, light and camera track the waist until it comes within 250 units of the rescue
 * anchor. The human's search is then marked done, the light tweens back to the initial anchor over
 * 0.5 s, and EndRescueState restores the lights and offset and returns to idle. HumanContext must
 * be set before entry, as the idle and moving states do.
 */
using UnityEngine;
using System.Collections;
using static TypeSafeEnum;

public class ChaseSearchRescuingState : ChaseSearchState 
{
    private const float MOVE_BACK_DURATION = 0.5f;
    /// <summary>
    /// Compared with Vector2.Distance, so the z difference between waist and anchor is ignored.
    /// </summary>
    private const float MIN_DISTANCE = 250f;

    private string[] m_CiviliantPeekSFXs = new string[] { "TRBGRH_CS_CivilianPeek_1", "TRBGRH_CS_CivilianPeek_2", "TRBGRH_CS_CivilianPeek_3" };

    [SerializeField]
    protected Transform m_HumanRescueAnchor;
    [SerializeField]
    protected Transform m_InitialAnchor;

    protected HumanContext m_humanContext;
    /// <summary>
    /// Turned off once the human reaches the rescue anchor, and set back to true in EndRescueState
    /// for the next rescue.
    /// </summary>
    protected bool m_FollowHuman = true;

    public HumanContext HumanContext
    {
        get { return m_humanContext; }
        set { m_humanContext = value; }
    }

    public override void OnBegin()
    {
        base.OnBegin();
        m_ChaseSearchContext.PlayLightsAnimation();
        m_ChaseSearchContext.IsUsingFingerOffset = false;
        AudioManager.Instance.PlayRandomSFX(m_CiviliantPeekSFXs, false, 0f);
    }

    public override void UpdateState()
    {
        base.UpdateState();

        if (m_FollowHuman)
        {
            m_ChaseSearchContext.ArmController.UpdateAnimation(m_humanContext.WaistAnchor.position);
            m_ChaseSearchContext.TouchedWorldPosition = m_humanContext.WaistAnchor.position;
            m_ChaseSearchContext.MoveLight();
            m_ChaseSearchContext.MoveCamera();
        }

        // Without a rescue anchor this check never runs, so the light keeps following the human.
        if (m_HumanRescueAnchor != null && m_FollowHuman)
        {
            float distance = Vector2.Distance(m_humanContext.WaistAnchor.position, m_HumanRescueAnchor.position);

            if (distance <= MIN_DISTANCE)
            {
                // Marking the search done makes OnLightShining skip this human from now on.
                m_humanContext.IsSearchBehaviorDone = true;
                m_FollowHuman = false;
                MoveLightToStartAnchor();
            }
        }
    }

    public override void OnHumanRescued()
    {
        base.OnHumanRescued();
    }

    /// <summary>
    /// With no initial anchor the state ends at once, without the return tween.
    /// </summary>
    protected void MoveLightToStartAnchor()
    {
        if (m_InitialAnchor != null)
        {
            Hashtable animateLightBack = new Hashtable();

            animateLightBack.Add("from", m_humanContext.WaistAnchor.position);
            animateLightBack.Add("to", m_InitialAnchor.transform.position);
            animateLightBack.Add("time", MOVE_BACK_DURATION);
            animateLightBack.Add("onupdate", "OnUpdateLightPosition");
            animateLightBack.Add("onupdatetarget", gameObject);
            animateLightBack.Add("oncomplete", "EndRescueState");
            animateLightBack.Add("oncompletetarget", gameObject);
            animateLightBack.Add("easetype", iTween.EaseType.linear);

            iTween.ValueTo(gameObject, animateLightBack);
        }
        else
        {
            EndRescueState();
        }   
    }

    /// <summary>
    /// iTween onupdate target; repeats the per-frame follow sequence with the tweened position.
    /// </summary>
    protected void OnUpdateLightPosition(Vector3 position)
    {
        m_ChaseSearchContext.ArmController.UpdateAnimation(position);
        m_ChaseSearchContext.TouchedWorldPosition = position;
        m_ChaseSearchContext.MoveLight();
        m_ChaseSearchContext.MoveCamera();
    }

    protected void EndRescueState()
    {
        // Stops the flashing, requests the idle state, and re-arms following and the finger offset
        // for the next rescue.
        m_ChaseSearchContext.StopLightsAnimation();
        m_NextStateID = eChaseSearchStateId.IDLE_STATE;
        m_IsDone = true;
        m_FollowHuman = true;
        m_ChaseSearchContext.IsUsingFingerOffset = true;
    }
}
