/*
 * Each call of ExtractLadder or RetractLadder moves the ladder one frame's step through
 * MoveLadder, keeps the matching looping sound playing while it moves, and reports through the
 * current HeatwaveLadderState's OnLadderMovementCompleted once the target is reached. Init must
 * run first, because it records each division's start position in the ladder's local space, the
 * ladder's length at rest and its rest angle. IsShown and IsHidden both forward to m_OnMoveDone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The heatwave truck of the ladder minigame. Its ladder turns around m_Ladder toward the touched
/// point and slides its divisions out (m_LadderDivisions, bottom first) until the top reaches it;
/// retracting brings it back and hands the carried human to the bottom division.
/// </summary>
public class HeatwaveLadderContext : CommonContext
{
    protected const string LADDER_UP_SFX_ID = "LadderUp";
    protected const string LADDER_DOWN_SFX_ID = "LadderDown";

    [SerializeField] protected Animation m_Truck;
    [SerializeField] protected Transform m_Ladder;
    [SerializeField] protected List<LadderDivision> m_LadderDivisions = new List<LadderDivision>();
    /// <summary>
    /// Upper bound, in world units, of how far the top slides past its rest position.
    /// </summary>
    [SerializeField] protected float m_MaxExtension = 1000.0f;
    /// <summary>
    /// Serves both as the extension speed in units per second and, divided by the current length,
    /// as the turning speed. For example, at a length of 400 it turns 800/400 = 2 rad/s, about
    /// 114.6 degrees per second, so the top moves at roughly the same speed either way.
    /// </summary>
    [SerializeField] protected float m_LadderSpeed = 800.0f;

    protected Vector3 m_TouchedWorldPosition;
    protected Vector3[] m_DivisionStartPositions;
    protected Vector3 m_LocalAxis;
    /// <summary>
    /// Planar distance from the pivot to the top at rest. A touch closer than this gives no
    /// extension.
    /// </summary>
    protected float m_BaseLength;
    protected float m_RestAngle;
    protected float m_Extension;

    public Action m_OnMoveDone;

    public Animation Truck
    {
        get { return m_Truck; }
    }

    public LadderDivision TopLadderDivision
    {
        get { return m_LadderDivisions[m_LadderDivisions.Count - 1]; }
    }

    public LadderDivision BottomLadderDivision
    {
        get { return m_LadderDivisions[0]; }
    }

    public Vector3 TouchedWorldPosition
    {
        get { return m_TouchedWorldPosition; }
        set { m_TouchedWorldPosition = value; }
    }

    public override void Init()
    {
        base.Init();

        m_DivisionStartPositions = new Vector3[m_LadderDivisions.Count];
        Vector3 axis = GetLadderAxis();
        // The axis is kept in local space so that it turns with the ladder.
        m_LocalAxis = m_Ladder.InverseTransformDirection(axis);

        for (int i = 0; i < m_LadderDivisions.Count; i++)
        {
            // Start positions are stored in the ladder's local space, so they follow its rotation.
            m_DivisionStartPositions[i] = m_Ladder.InverseTransformPoint(m_LadderDivisions[i].transform.position);
        }

        m_BaseLength = GetPlaneDistance(m_Ladder.position, GetTopLadder());
        m_RestAngle = Mathf.Atan2(axis.y, axis.x) * Mathf.Rad2Deg;
        m_Extension = 0.0f;
        m_TouchedWorldPosition = GetTopLadder();
    }

    public virtual void EnterScene()
    {
        SetCurrentState(eHeatwaveLadderStateId.INTRO_STATE);
    }

    public virtual void ExitScene()
    {
        SetCurrentState(eHeatwaveLadderStateId.OUTRO_STATE);
    }

    public virtual void IsShown()
    {
        OnMoveDone();
    }

    public virtual void IsHidden()
    {
        OnMoveDone();
    }

    public virtual void InitTouch()
    {
        m_TouchedWorldPosition = GetTopLadder();
    }

    public Vector3 GetTopLadder()
    {
        return TopLadderDivision.Top.position;
    }

    /// <summary>
    /// The human riding the ladder, on its top or already handed to its bottom division, or null.
    /// </summary>
    public HumanContext DoesLadderContainHuman()
    {
        return (TopLadderDivision.MountedHuman != null) ? TopLadderDivision.MountedHuman : BottomLadderDivision.MountedHuman;
    }

    public virtual void ExtractLadder()
    {
        Vector3 direction = m_TouchedWorldPosition - m_Ladder.position;
        // A touch below the pivot is lifted to the pivot's height, so the aim stays between 0 and
        // 180 degrees.
        direction.y = Mathf.Max(direction.y, 0.0f);

        // A touch exactly on the pivot keeps the current angle, because Atan2 gives no direction
        // for (0, 0).
        float angle = (direction.x == 0.0f && direction.y == 0.0f) ? GetLadderAngle() : Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        // For example, a touch 900 units away with a base length of 300 gives 600; a touch 1500
        // away gives 1200, which is clamped to the default maximum of 1000.
        float extension = Mathf.Clamp(new Vector2(direction.x, direction.y).magnitude - m_BaseLength, 0.0f, m_MaxExtension);

        if (MoveLadder(angle, extension))
        {
            StopLadderSFX(LADDER_UP_SFX_ID);
            (m_CurrentState as HeatwaveLadderState).OnLadderMovementCompleted();
        }
        else
        {
            PlayLadderSFX(LADDER_UP_SFX_ID, SFXConstants.TRBGRH_HL_LadderUp_START, SFXConstants.TRBGRH_HL_LadderUp_LOOP, SFXConstants.TRBGRH_HL_LadderUp_END);
        }
    }

    public virtual void RetractLadder()
    {
        if (!MoveLadder(m_RestAngle, 0.0f))
        {
            PlayLadderSFX(LADDER_DOWN_SFX_ID, SFXConstants.TRBGRH_HL_LadderDown_START, SFXConstants.TRBGRH_HL_LadderDown_LOOP, SFXConstants.TRBGRH_HL_LadderDown_END);
            return;
        }

        StopLadderSFX(LADDER_DOWN_SFX_ID);

        // The human is handed down only once the ladder is fully back. With a single division, top
        // and bottom are the same, so nothing moves.
        if (TopLadderDivision.MountedHuman != null && TopLadderDivision != BottomLadderDivision)
        {
            BottomLadderDivision.MountedHuman = TopLadderDivision.MountedHuman;
            TopLadderDivision.MountedHuman = null;
        }

        // Completion is reported only for an empty ladder. After a handover the bottom division
        // holds the human, so nothing is reported here.
        if (DoesLadderContainHuman() == null)
        {
            (m_CurrentState as HeatwaveLadderState).OnLadderMovementCompleted();
        }
    }

    public virtual void StopAllSFX()
    {
        StopLadderSFX(LADDER_UP_SFX_ID);
        StopLadderSFX(LADDER_DOWN_SFX_ID);
    }

    /// <summary>
    /// One frame of the ladder toward this angle and extension; true once both are reached.
    /// </summary>
    protected virtual bool MoveLadder(float angle, float extension)
    {
        float currentAngle = GetLadderAngle();
        // The angular step is the linear speed divided by the current length. The max keeps a zero
        // length from dividing by zero.
        float maxAngleDelta = m_LadderSpeed / Mathf.Max(m_BaseLength + m_Extension, 1.0f) * Mathf.Rad2Deg * Time.deltaTime;
        // RotateAround turns by a relative amount, so the stepped angle minus the current angle is
        // applied about z through the pivot.
        m_Ladder.RotateAround(m_Ladder.position, Vector3.forward, Mathf.MoveTowardsAngle(currentAngle, angle, maxAngleDelta) - currentAngle);

        m_Extension = Mathf.MoveTowards(m_Extension, extension, m_LadderSpeed * Time.deltaTime);

        for (int i = 1; i < m_LadderDivisions.Count; i++)
        {
            // Division 0 stays put, and division i slides i/(n-1) of the extension, so the top
            // moves the full extension. For example, with 3 divisions and extension 600 the
            // offsets are 0, 300 and 600.
            float offset = m_Extension * i / (m_LadderDivisions.Count - 1);
            m_LadderDivisions[i].transform.position = m_Ladder.TransformPoint(m_DivisionStartPositions[i]) + m_Ladder.TransformDirection(m_LocalAxis) * offset;
        }

        // MoveTowards lands exactly on its target, so the exact equality for extension is reached.
        // The angle only needs to be within 0.01 degrees.
        return Mathf.Abs(Mathf.DeltaAngle(GetLadderAngle(), angle)) < 0.01f && m_Extension == extension;
    }

    protected Vector3 GetLadderAxis()
    {
        return (BottomLadderDivision.Top.position - BottomLadderDivision.Bottom.position).normalized;
    }

    protected float GetLadderAngle()
    {
        Vector3 axis = GetLadderAxis();
        return Mathf.Atan2(axis.y, axis.x) * Mathf.Rad2Deg;
    }

    protected static float GetPlaneDistance(Vector3 from, Vector3 to)
    {
        return Vector2.Distance(new Vector2(from.x, from.y), new Vector2(to.x, to.y));
    }

    protected virtual void PlayLadderSFX(string id, string startSFX, string loopSFX, string endSFX)
    {
        // This runs every frame while the ladder moves, so the loop starts only when it is not
        // already playing.
        if (!AudioManager.Instance.IsLoopingSFXPlaying(id))
        {
            AudioManager.Instance.PlayLoopingSFX(id, startSFX, loopSFX, endSFX);
        }
    }

    protected virtual void StopLadderSFX(string id)
    {
        if (AudioManager.Instance.IsLoopingSFXPlaying(id))
        {
            AudioManager.Instance.StopLoopingSFX(id);
        }
    }

    protected virtual void OnMoveDone()
    {
        if (m_OnMoveDone != null)
        {
            m_OnMoveDone();
        }
    }
}
