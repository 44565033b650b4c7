/*
 * Walks the human along a MovementPath one anchor at a time and then finishes with the configured
 * m_NextState. GetNextPointAnchor(null) gives the first anchor, passing the current anchor gives
 * the next one, and a null result means the path is over. A looping footstep sound runs from the
 * first move until completion or destruction.
 */
using UnityEngine;

public class MoveState : HumanState
{
	public delegate void OnHumanMovementStarted();
	public OnHumanMovementStarted m_OnHumanMovementStarted;

	protected const float MOVEMENT_SPEED = 250.0f;
	/// <summary>
	/// Distance in world units at which an anchor counts as reached.
	/// </summary>
	protected const float HUMAN_ON_POINT_ANCHOR_THRESHOLD = 1.0f;

	[SerializeField]
	private float m_SpeedMultiplier = 1.0f;

	[SerializeField]
	protected MovementPath m_Path;

	[SerializeField]
	protected bool m_Do2DMouvementOnly;

	[TypeSafeEnumAttribute(typeof(eHumanStateId))]
	public string m_NextState;

	protected Transform m_NextEscapePoint;

	public MovementPath Path
	{
		get { return m_Path; }
		set { m_Path = value; }
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(!AudioManager.IsInstanceNull)
		{
			// Stops the footstep loop if the state is destroyed mid-walk; the IsInstanceNull check
			// skips this when no AudioManager exists.
			AudioManager.Instance.StopLoopingSFX("TRBGRH_CR_CivilianIntroSteps_LOOP", false);
		}
	}

	public override void OnBegin()
	{
		base.OnBegin();
		if(m_Path != null)
		{
			m_NextEscapePoint = m_Path.GetNextPointAnchor(null);

			// A path with no anchors completes at once, without the footstep sound or the
			// movement-started callback.
			if (m_NextEscapePoint == null)
			{
				OnComplete();
			}
			else
			{
				AudioManager.Instance.PlayLoopingSFX("TRBGRH_CR_CivilianIntroSteps_LOOP", "TRBGRH_CR_CivilianIntroSteps_LOOP", 0.5f);

				if (m_OnHumanMovementStarted != null)
				{
					m_OnHumanMovementStarted();
				}
			}
		}
	}

	public override void UpdateState()
	{
		base.UpdateState();

		// An empty path completes in OnBegin and leaves no point to move toward.
		if(m_Path != null && m_NextEscapePoint != null)
		{
			MoveTowardNextPoint();
		}
	}

	protected virtual void MoveTowardNextPoint()
	{
		float distance = 0.0f;
		if(m_Do2DMouvementOnly)
		{
			// In 2D mode, Vector2.Distance drops z, so depth differences do not block reaching an
			// anchor.
			distance = Vector2.Distance(m_NextEscapePoint.position, m_Human.transform.position);
		}
		else
		{
			distance = Vector3.Distance(m_NextEscapePoint.position, m_Human.transform.position);
		}

		// Reaching an anchor spends that frame picking the next one, so the human does not move in
		// that frame.
		if (distance < HUMAN_ON_POINT_ANCHOR_THRESHOLD)
		{
			m_NextEscapePoint = m_Path.GetNextPointAnchor(m_NextEscapePoint);
			if (m_NextEscapePoint == null)
			{
				OnComplete();
			}
		}
		else
		{
			if(m_Do2DMouvementOnly)
			{
				// Each frame moves at most 250 × multiplier × deltaTime units; for example, 250 ×
				// 1 × 0.02 = 5 units. Assigning the Vector2 result to position sets z to 0.
				m_Human.transform.position = Vector2.MoveTowards(m_Human.transform.position, m_NextEscapePoint.position, MOVEMENT_SPEED * m_SpeedMultiplier * Time.deltaTime);
			}
			else
			{
				m_Human.transform.position = Vector3.MoveTowards(m_Human.transform.position, m_NextEscapePoint.position, MOVEMENT_SPEED * m_SpeedMultiplier * Time.deltaTime);
			}
		}
	}

	protected virtual void OnComplete()
	{
		// Stops the footstep loop before handing over to the next state.
		AudioManager.Instance.StopLoopingSFX("TRBGRH_CR_CivilianIntroSteps_LOOP", false);
		m_NextStateID = m_NextState;
		m_IsDone = true;
	}
}
