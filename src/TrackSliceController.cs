/*
 * Lays track slices end to start and recycles them as they scroll off, re-attaching each finished
 * reusable slice behind m_LastSliceMoved, the shared tail for every placement. Ending the current
 * group marks all active slices non-reusable and appends the next group's slices behind a
 * reference slice, cascading through non-looping groups. An optional end group is appended the
 * same way, with its appear callback set. InitializeTrackSlices must run before the other
 * placement calls, since it sets the tail and the group index.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackSliceController : MonoBehaviour {
	public delegate void OnEndSliceEntersScreen();
	public OnEndSliceEntersScreen m_OnEndSliceEntersScreen;

	[Header("Mandatory")]
	[SerializeField] protected Transform m_TrackSliceStartAnchor;

	[System.Serializable]
	public class SliceGroup {
		public List<TrackSlice> m_GroupSlices;
		public string m_GroupName = "Default";
		public bool m_IsLooping = true;
	}

	[Header("SliceGroups")]
	[SerializeField] protected List<SliceGroup> m_SliceGroups = new List<SliceGroup>();

    [SerializeField] protected SliceGroup m_EndSliceGroup;
	public bool HasEndGroup { get { return m_EndSliceGroup != null; } }

	[SerializeField] protected List<TrackSlice> m_TrackSlices = new List<TrackSlice>();
	/// <summary>
	/// Index of the group whose slices were last appended, and -1 before InitializeTrackSlices.
	/// </summary>
	private int m_GroupIndex = -1;
	private TrackSlice m_LastSliceMoved;

	public void InitializeTrackSlices() {
		InitilizeSliceGroups();

		if (m_SliceGroups.Count > 0) {
			// This shares the group's list, so later Adds to m_TrackSlices also grow that group's
			// list.
			m_TrackSlices = m_SliceGroups[0].m_GroupSlices;
			m_GroupIndex = 0;
		}

		TrackSlice previousSlice = null;
		foreach (TrackSlice trackSlice in m_TrackSlices) {
			trackSlice.m_OnTrackSliceMouvementCompleted = OnTrackSliceMouvementCompleted;

			if (previousSlice != null) {
				// Shifts by the pivot-to-start offset so the start anchor lands on the previous
				// end anchor; for example, a previous end at x 500 and a start 100 left of the
				// pivot put the pivot at 600.
				trackSlice.transform.position = previousSlice.EndAnchor + (trackSlice.transform.position - trackSlice.StartAnchor);
			} else {
				trackSlice.transform.position = m_TrackSliceStartAnchor.position;
			}
			previousSlice = trackSlice;
		}

		// Throws if there are no slices to index.
		m_LastSliceMoved = m_TrackSlices[m_TrackSlices.Count - 1];

		// A non-looping first group is followed at once by the next group.
		if (m_SliceGroups.Count > 0 && !m_SliceGroups[0].m_IsLooping) {
			EndCurrentSliceGroup();
		}
	}

	//---------------------------------------------------
	public void StartTrackMouvement() {
		foreach (TrackSlice trackSlice in m_TrackSlices) {
			trackSlice.StartMouvement();
		}
	}

	//---------------------------------------------------
	public void StopTrackMouvement() {
		foreach (TrackSlice trackSlice in m_TrackSlices) {
			trackSlice.StopMouvement();
		}
	}

	//---------------------------------------------------
	public void SetSliceMovingSpeed(float speed) {
		foreach (TrackSlice trackSlice in m_TrackSlices) {
			trackSlice.MovementSpeed = speed;
		}
	}	

	//-----------------------------------------------------
	public void SetSliceBulletTimeMultiplier(float bulletTime) {
		foreach (TrackSlice trackSlice in m_TrackSlices) {
			trackSlice.BulletTimeMultiplier = bulletTime;
		}
	}

	//---------------------------------------------------
	public void OnTrackSliceMouvementCompleted(TrackSlice slice) {
		if (slice.IsReusable)
		{
			// Non-reusable slices stay where they stopped, which is how an old group drops out of
			// the track.
			slice.transform.position = m_LastSliceMoved.EndAnchor + (slice.transform.position - slice.StartAnchor);
			slice.StartMouvement();
			m_LastSliceMoved = slice;
		}
	}

	//---------------------------------------------------
	public void EndCurrentSliceGroup(TrackSlice lastSlice = null)
    {
		++m_GroupIndex;
		// Past the last group nothing is appended, though the index has still moved on.
		if (m_GroupIndex >= m_SliceGroups.Count) {
			Debug.Log("No new group available");
			return;
		}

		// Current slices stop recycling, so they scroll away while the new group takes over.
		foreach (TrackSlice trackSlice in m_TrackSlices)
        {
			trackSlice.IsReusable = false;
		}
		List<TrackSlice> newSliceGroup = m_SliceGroups[m_GroupIndex].m_GroupSlices;

		TrackSlice referenceSlice;
		if (lastSlice == null)
        {
			// With no slice passed in, the new group attaches to the tail; cascading calls pass
			// their last placed slice instead.
			referenceSlice = m_LastSliceMoved;
		} else
        {
			referenceSlice = lastSlice;
		}

		foreach (TrackSlice sliceInGroup in newSliceGroup) {
			m_TrackSlices.Add(sliceInGroup);
			sliceInGroup.transform.position = referenceSlice.EndAnchor + (sliceInGroup.transform.position - sliceInGroup.StartAnchor);
			referenceSlice = sliceInGroup;

			sliceInGroup.m_OnTrackSliceMouvementCompleted = OnTrackSliceMouvementCompleted;
			sliceInGroup.StartMouvement();
		}

		if (!m_SliceGroups[m_GroupIndex].m_IsLooping) {
			// Recursion continues through consecutive non-looping groups until it reaches a
			// looping group or the end of the list.
			EndCurrentSliceGroup(referenceSlice);
		}

		// The tail becomes the last slice appended, including any added by the cascade.
		m_LastSliceMoved = m_TrackSlices[m_TrackSlices.Count - 1];
	}

	//---------------------------------------------------
	public void TriggerEndSliceGroup(TrackSlice.OnTrackSliceAppears onEndSliceAppears = null)
	{
		if (m_EndSliceGroup == null)
		{
			return;
		}

		foreach (TrackSlice trackSlice in m_TrackSlices)
		{
			trackSlice.IsReusable = false;
		}

		List<TrackSlice> newSliceGroup = m_EndSliceGroup.m_GroupSlices;
		TrackSlice referenceSlice = m_LastSliceMoved;
		foreach (TrackSlice sliceInGroup in newSliceGroup)
		{
			// Only end-group slices receive this appear callback, which may be null.
			sliceInGroup.m_OnTrackSliceAppears = onEndSliceAppears;
			m_TrackSlices.Add(sliceInGroup);
			sliceInGroup.transform.position = referenceSlice.EndAnchor + (sliceInGroup.transform.position - sliceInGroup.StartAnchor);
			referenceSlice = sliceInGroup;

			sliceInGroup.m_OnTrackSliceMouvementCompleted = OnTrackSliceMouvementCompleted;
			sliceInGroup.StartMouvement();
		}
		m_LastSliceMoved = referenceSlice;
	}

	//----------------------------------------------------
	public void InitilizeSliceGroups()
	{
		foreach (SliceGroup sliceGroup in m_SliceGroups)
		{
			foreach (TrackSlice sliceInGroup in sliceGroup.m_GroupSlices)
			{
				// Slices in looping groups recycle, while slices in non-looping groups pass
				// through once.
				sliceInGroup.IsReusable = sliceGroup.m_IsLooping;
			}
		}
	}
}
