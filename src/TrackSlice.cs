/*
 * Moves one piece of scrolling track while it is in use. It reports once per trip when its start
 * anchor reaches the on-screen threshold, and again when it has scrolled past
 * -m_TileDisappearingOffset. Each StartMouvement hides the decorations and shows one random
 * decoration at a random anchor. Its start and end anchors let a controller chain slices end to
 * start.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackSlice : MovingObject {

	[System.Serializable]
	public class TrackDecoration {
		public List<Transform> m_Anchors = new List<Transform>();
		public List<GameObject> m_Decorations = new List<GameObject>();
	}

	public delegate void OnTrackSliceMouvementCompleted(TrackSlice slice);
	public OnTrackSliceMouvementCompleted m_OnTrackSliceMouvementCompleted;

	public delegate void OnTrackSliceAppears(TrackSlice slice);
	public OnTrackSliceAppears m_OnTrackSliceAppears;

	[SerializeField] protected Transform m_StartAnchor;
	[SerializeField] protected Transform m_EndAnchor;
	[SerializeField] protected TrackDecoration m_Decoration;

	/// <summary>
	/// The controller reads this to decide whether a finished slice is moved to the back of the
	/// track or left idle where it stopped.
	/// </summary>
	[SerializeField] protected bool m_IsReusable = true;

	/// <summary>
	/// A local x at or below the negative of this counts as gone; with 2000, the slice finishes at
	/// x &lt;= -2000.
	/// </summary>
	[SerializeField] protected float m_TileDisappearingOffset = 2000;

	/// <summary>
	/// True is the object is moving and needs update procedures
	/// </summary>
	private bool m_IsBeingUsed = false;
	private Camera m_Camera;

	private bool m_HasEnteredScreen = false;

	public float TrackWidth {
		// Straight-line distance between the anchors, not just their x difference.
		get { return Vector3.Distance(m_StartAnchor.position, m_EndAnchor.position); }
	}

	public bool IsBeingUsed {
		get { return m_IsBeingUsed; }
	}

	public bool IsReusable {
		get { return m_IsReusable; }
		set { m_IsReusable = value; }
	}

	public Vector3 EndAnchor {
		get { return m_EndAnchor.position; }
	}

	public Vector3 StartAnchor {
		get { return m_StartAnchor.position; }
	}

	//---------------------------------------------------
	protected void Awake() {
		// Decorations start hidden, so none shows before the slice is first used.
		HideDecoration();
	}

	//---------------------------------------------------
	protected override void Update() {
		// Replaces the base movement: the slice moves only while in use, and its end check runs in
		// LateUpdate instead of here.
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}

		if (!m_IsBeingUsed) {
			return;
		}
		transform.localPosition = new Vector3(transform.localPosition.x + m_MovementSpeed * m_BulletTimeMultiplier * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);

		if (!m_HasEnteredScreen) {
			if (m_Camera == null) {
				m_Camera = MiniGameCameraHandler.MainCamera;
			}

			float halfScreen = m_Camera.transform.position.x;
			halfScreen = Screen.width * 0.5f;
			// Fires the appear callback once per trip, when the start anchor's world x is at or
			// below half the screen width; for example, a width of 1920 gives 960.
			if (m_StartAnchor.position.x <= halfScreen) {
				m_HasEnteredScreen = true;

				if (m_OnTrackSliceAppears != null) {
					m_OnTrackSliceAppears(this);
				}
			}
		}
	}

	//---------------------------------------------------
	protected virtual void LateUpdate() {
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}
		// Runs after every Update, so the end check sees this frame's movement.
		CheckObjectPosition();
	}

	//---------------------------------------------------
	public void StartMouvement() {
		m_IsBeingUsed = true;
		// Hiding first leaves only the newly chosen decoration active among those in the list.
		HideDecoration();
		SetDecoration();
	}

	//---------------------------------------------------
	public void StopMouvement() {
		m_IsBeingUsed = false;
	}

	//---------------------------------------------------
	protected override void CheckObjectPosition() {
		if (transform.localPosition.x <= -m_TileDisappearingOffset) {
			// Resetting both flags stops movement and re-arms the appear callback; the completion
			// handler may then reposition and restart the slice.
			m_HasEnteredScreen = false;
			m_IsBeingUsed = false;

			if (m_OnTrackSliceMouvementCompleted != null) {
				m_OnTrackSliceMouvementCompleted(this);
			}
		}
	}

	//-------------------------------------------------------
	protected void HideDecoration() {
		foreach (GameObject decoration in m_Decoration.m_Decorations) {
			decoration.SetActive(false);
		}
	}

	//-------------------------------------------------
	protected void SetDecoration() {
		if (m_Decoration.m_Anchors.Count > 0 && m_Decoration.m_Decorations.Count > 0) {
			int anchorIndex = Random.Range(0, m_Decoration.m_Anchors.Count);
			int decorationIndex = Random.Range(0, m_Decoration.m_Decorations.Count);

			m_Decoration.m_Decorations[decorationIndex].SetActive(true);
			// Random.Range with int bounds excludes the max, so both indices stay within their
			// lists.
			m_Decoration.m_Decorations[decorationIndex].transform.position = m_Decoration.m_Anchors[anchorIndex].transform.position;
		}
	}
}
