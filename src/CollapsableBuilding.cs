/*
 * Moves a building through the FINE, COLLAPSE and COLLAPSED states using its animation clips.
 * Owners call OnSpawnAnchorPopulated or OnSpawnAnchorEmptied. Either one starts Collapse only
 * while the building is FINE and none of its spawn anchors has an assigned human; the populated
 * path also requires m_CanCollapseOnStart. Collapse plays the collapse clip and times it with a
 * pause-aware timer ticked in Update. When that timer ends, its callback sets COLLAPSED and plays
 * the collapsed clip if one exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollapsableBuilding : MonoBehaviour
{
	public enum eCollapsableBuildingState
	{
		NONE,
		FINE,
		COLLAPSE,
		COLLAPSED
	}

	[SerializeField]
	protected Animation 			m_Animation;
	[SerializeField]
	protected bool 					m_CanCollapseOnStart;
	[SerializeField]
	protected List<SpawnAnchor> 	m_SpawnAnchors = new List<SpawnAnchor> ();
	[SerializeField]
	protected string				m_IdleAnimationName = "Idle";
	[SerializeField]
	protected string				m_CollapseAnimationName = "Collapse";
	[SerializeField]
	protected string				m_CollapsedAnimationName = "Collapsed";

	protected eCollapsableBuildingState m_BuildingState = eCollapsableBuildingState.FINE;
	/// <summary>
	/// Created with zero duration; Collapse restarts it with the collapse clip's length, so the
	/// COLLAPSED state begins when that clip ends.
	/// </summary>
	protected Timer m_CollapseTimer = new Timer (0);

	protected virtual void Awake ()
	{
		m_CollapseTimer.IsHandlingPauseManager 	= true;
		m_CollapseTimer.m_OnDone 				= OnCollapseCompleted;
		// The idle clip is optional; a building without one keeps whatever its Animation component
		// plays by default.
		if (m_Animation.GetClip (m_IdleAnimationName) != null) {
			m_Animation.Play (m_IdleAnimationName);
		}
	}

	protected virtual void Update ()
	{
		m_CollapseTimer.Update ();
	}

	public virtual void OnSpawnAnchorPopulated ()
	{
		// The FINE check stops a later notification from restarting a collapse that is running or
		// already finished.
		if (m_CanCollapseOnStart && m_BuildingState == eCollapsableBuildingState.FINE
			&& IsBuildingEmpty ()) {
			Collapse ();
		}
	}

	public virtual void OnSpawnAnchorEmptied ()
	{
		if (m_BuildingState == eCollapsableBuildingState.FINE && IsBuildingEmpty ()) {
			Collapse ();
		}
	}

	protected virtual void Collapse ()
	{
		m_BuildingState = eCollapsableBuildingState.COLLAPSE;
		m_Animation.Play (m_CollapseAnimationName);
		// The clip is looked up by name, so it must exist on m_Animation.
		m_CollapseTimer.Start (m_Animation [m_CollapseAnimationName].length);
		AudioManager.Instance.PlaySFX ("TRBGRH_BL_StructureBreaks", false, 0f, 1f);
	}

	protected virtual void OnCollapseCompleted ()
	{
		m_BuildingState = eCollapsableBuildingState.COLLAPSED;
		if (m_Animation.GetClip (m_CollapsedAnimationName) != null) {
			m_Animation.Play (m_CollapsedAnimationName);
		}
	}

	/// <summary>
	/// A building with no anchors counts as empty and collapses on the first notification that
	/// qualifies.
	/// </summary>
	protected virtual bool IsBuildingEmpty ()
	{
		foreach (SpawnAnchor anchor in m_SpawnAnchors) {
			if (anchor.AssignedHumanContext != null) {
				return false;
			}
		}
		
		return true;
	}
}
