/*
 * Maps a ratio to a world position on the straight segment between a start and an end anchor. It
 * also maps a ratio onto a narrower sub-segment that cars may reach, whose ends sit at two
 * configurable ratios of the full lane.
 */
using UnityEngine;

public class Lane : MonoBehaviour
{
	[SerializeField] protected Transform m_StartAnchor;
	[SerializeField] protected Transform m_EndAnchor;

	[SerializeField] protected Transform m_RaceObstacleFlashAnchor;

	[SerializeField] protected Transform m_HintAnchor;

	protected Vector3 m_StartCarAccessPosition;
	protected Vector3 m_EndCarAccessPosition;

	[SerializeField] protected float m_StartCarAccessRatioOnLane = 0.25f;
	[SerializeField] protected float m_EndCarAccessRatioOnLane = 0.6f;

	public Vector3 StartAnchor { get { return m_StartAnchor.position; } }
	public Vector3 RaceObstacleFlashAnchor { get { return m_RaceObstacleFlashAnchor.position; } }
	public Vector3 HintAnchor { get { return m_HintAnchor.position; } }

	public float StartCarAccessRatio { get { return m_StartCarAccessRatioOnLane; } }

	/// <summary>
	/// The car access ends are cached once here. If the anchors move after Awake, GetPoint follows
	/// them but GetCarAccessiblePoint does not.
	/// </summary>
	protected virtual void Awake()
	{
		m_StartCarAccessPosition = Vector3.Lerp(m_StartAnchor.position, m_EndAnchor.position, m_StartCarAccessRatioOnLane);
		m_EndCarAccessPosition = Vector3.Lerp(m_StartAnchor.position, m_EndAnchor.position, m_EndCarAccessRatioOnLane);
	}

	public virtual Vector3 GetPoint(float ratio)
	{
		return Vector3.Lerp(m_StartAnchor.position, m_EndAnchor.position, ratio);
	}

	/// <summary>
	/// The ratio is rescaled into the access sub-segment. With the defaults 0.25 and 0.6, ratio 0.5
	/// lands at 0.25 + 0.5 × 0.35 = 0.425 of the full lane. Vector3.Lerp clamps ratio to 0..1.
	/// </summary>
	public virtual Vector3 GetCarAccessiblePoint(float ratio)
	{
		return Vector3.Lerp(m_StartCarAccessPosition, m_EndCarAccessPosition, ratio);
	}
}
