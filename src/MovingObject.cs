/*
 * Scrolls a GameObject along its local x axis each unpaused frame, at movement speed times the
 * bullet-time multiplier. Once x falls to MIN_X or below, it fires the reset delegate and wraps
 * the object to RESET_X, keeping y and z.
 */
using UnityEngine;

public class MovingObject : MonoBehaviour {
	protected const float MIN_X = -1650.0f;
	protected const float RESET_X = 1650.0f;

	public delegate void OnResetDelegate();
	public OnResetDelegate m_OnResetDelegate;

	protected float m_MovementSpeed;

	protected Vector3 m_InitialLocalPosition;

	protected float m_BulletTimeMultiplier = 1f;

	public float MovementSpeed {
		get { return m_MovementSpeed; }
		set { m_MovementSpeed = value; }
	}

	public float BulletTimeMultiplier {
		get { return m_BulletTimeMultiplier; }
		set { m_BulletTimeMultiplier = value; }
	}

	private bool m_DoMovementUpdate = true;

	//---------------------------------------------------
	protected virtual void Update() {
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}

		if (m_DoMovementUpdate)
		{
			// Negative speeds move left toward MIN_X; for example, speed -500 with multiplier 0.5
			// over a 0.02 s frame shifts x by -5.
			transform.localPosition = new Vector3(transform.localPosition.x + m_MovementSpeed * m_BulletTimeMultiplier * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
			CheckObjectPosition();
		}
	}

	//---------------------------------------------------
	public void StopMovement() {
		// Nothing in this class sets the flag back, so movement and the wrap check stay off once
		// stopped.
		m_DoMovementUpdate = false;
	}

	//---------------------------------------------------
	protected virtual void OnReset() {
		if (m_OnResetDelegate != null) {
			m_OnResetDelegate();
		}
	}

	//---------------------------------------------------
	protected virtual void CheckObjectPosition() {
		if (transform.localPosition.x <= MIN_X) {
			// The delegate runs before the wrap, so listeners still see the object at its old
			// position.
			OnReset();
			transform.localPosition = new Vector3(RESET_X, transform.localPosition.y, transform.localPosition.z);
		}
	}
}
