/*
 * Turns its object about the local forward axis by a small angle every frame, at m_RotationSpeed
 * degrees per second.
 */
using UnityEngine;

/// <summary>
/// Continuously rotates the animated underlay of hazard buttons.
/// </summary>
public class HazardButtonUnderlayAnimator : MonoBehaviour
{
	#region Private members

	private const float ROTATING_SPEED = 10f;

	[SerializeField]
	private float m_RotationSpeed = ROTATING_SPEED;
	private float m_Angle = 0;

	#endregion

	#region State

	public virtual void OnEnable()
	{
		m_Angle = 0;
	}

	public virtual void Update()
	{
		// This is a per-frame step, not an accumulated angle. Example: speed 10 with a deltaTime
		// of 0.02 turns the object 0.2 degrees this frame.
		m_Angle = m_RotationSpeed * Time.deltaTime % 360;
		transform.RotateAround(transform.position, Vector3.forward, m_Angle);
	}

	#endregion
}
