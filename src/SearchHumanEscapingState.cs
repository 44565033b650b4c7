/*
 * Moves the human along its MovementPath one anchor at a time. It flips the horizontal scale to
 * face the next point and plays a looping footstep sound. When the path runs out, it stops the
 * sound and goes to the rescued state.
 */
using UnityEngine;

public class SearchHumanEscapingState : SearchHumanState
{
	#region Variables

	protected const float MOVEMENT_SPEED = 250f;
	/// <summary>
	/// The human counts as on an anchor when it is closer than this, in world units.
	/// </summary>
	protected const float HUMAN_ON_POINT_ANCHOR_THRESHOLD = 1f;


	protected Transform m_NextEscapePoint;

	#endregion Variables

	#region Methods

	public override void OnBegin() 
	{
		base.OnBegin();

		// A path with no anchors gives null, so the human is rescued at once.
		m_NextEscapePoint = m_SearchHumanContext.MovementPath.GetNextPointAnchor();
		if(m_NextEscapePoint == null)
		{
			OnRescued();
		}
		else
		{
			AudioManager.Instance.PlayLoopingSFX("TRBGRH_CR_CivilianIntroSteps_LOOP", "TRBGRH_CR_CivilianIntroSteps_LOOP", 1f);
		}
	}
	public override void UpdateState() 
	{ 
		base.UpdateState();
		
		// An empty path rescues in OnBegin and leaves no point to move toward.
		if(m_NextEscapePoint != null)
		{
			MoveTowardNextEscapePoint();
		}
	}

	protected virtual void MoveTowardNextEscapePoint()
	{
		RotateTowardNextEscapePoint();

		// Check if overshooting, pick next point
		float distance = Vector3.Distance(m_NextEscapePoint.position, m_SearchHumanContext.transform.position);
		// The frame in which an anchor is reached only picks the next anchor; movement resumes on
		// the following frame.
		if(distance < HUMAN_ON_POINT_ANCHOR_THRESHOLD)
		{
			m_NextEscapePoint = m_SearchHumanContext.MovementPath.GetNextPointAnchor(m_NextEscapePoint);
			if(m_NextEscapePoint == null)
			{
				OnRescued();
			}
		}
		else
		{
			// MoveTowards never passes the target. At 250 units per second and 60 fps, that is
			// about 4.2 units per frame.
			m_SearchHumanContext.transform.position = Vector3.MoveTowards(m_SearchHumanContext.transform.position, m_NextEscapePoint.position, MOVEMENT_SPEED * Time.deltaTime);	
		}
	}

	protected virtual void RotateTowardNextEscapePoint()
	{
		// The x scale keeps its size and changes only its sign. A target straight above or below
		// (equal x) counts as to the right.
		if(m_NextEscapePoint.position.x >= m_SearchHumanContext.transform.position.x)
		{
			m_SearchHumanContext.transform.localScale = new Vector3(Mathf.Abs(m_SearchHumanContext.transform.localScale.x), m_SearchHumanContext.transform.localScale.y, m_SearchHumanContext.transform.localScale.z);
		}
		else
		{
			 m_SearchHumanContext.transform.localScale = new Vector3(Mathf.Abs(m_SearchHumanContext.transform.localScale.x) * -1f, m_SearchHumanContext.transform.localScale.y, m_SearchHumanContext.transform.localScale.z);
		}
	}

	protected virtual void OnRescued()
	{
		// Stops the loop that OnBegin started, so rescue by any route silences the footsteps.
		AudioManager.Instance.StopLoopingSFX("TRBGRH_CR_CivilianIntroSteps_LOOP", false);
		
		m_NextStateID = eSearchHumanStateId.RESCUED_STATE;
		m_IsDone = true;
	}
	#endregion Methods
}
