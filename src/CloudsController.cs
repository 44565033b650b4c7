/*
 * Spreads clouds across the screen at Init and respawns each one past the right edge when it
 * scrolls off. The height is random between the two Y constants, and the depth is derived from it:
 * y 650 maps to FARTHEST_Z_POSITION and y 250 maps to NEAREST_Z_POSITION. Every placement also
 * rolls a new base speed.
 */
using UnityEngine;

public class CloudsController : MovingObjectController
{
	#region Protected Variables
	protected float m_RightScreenEdge;
	protected float m_LeftScreenEdge;

	protected float MAX_Y_POSITION = 250;
	protected float MIN_Y_POSITION = 650;
	[SerializeField]
	protected float FARTHEST_Z_POSITION = -0.1f;
	[SerializeField]
	protected float NEAREST_Z_POSITION = -1.9f;

	protected float MIN_BASE_SPEED = 10;
	protected float MAX_BASE_SPEED = 50;
	#endregion

	#region Initialization
	public override void Init(float rightScreenEdge, float leftScreenEdge, float speedMultiplier)
	{
		base.Init(rightScreenEdge, leftScreenEdge, speedMultiplier);

		m_RightScreenEdge = rightScreenEdge;
		m_LeftScreenEdge = leftScreenEdge;

		for (int i = 0; i < m_BackgroundMovingObjects.Count; ++i)
		{
			InitCloud(m_BackgroundMovingObjects[i]);
			// Each Init call adds another ResetCloud subscription to every cloud.
			m_BackgroundMovingObjects[i].m_OnOutOfScreen += ResetCloud;
		}
	}
	#endregion

	#region Internal Implementation
	protected virtual void InitCloud(BackgroundMovingObject movingObject)
	{
		// Unlike a respawn, the first placement can land anywhere across the screen width.
		float posX = Random.Range(m_LeftScreenEdge, m_RightScreenEdge);
		float posY = Random.Range(MIN_Y_POSITION, MAX_Y_POSITION);
		// y 450 gives (450 - 650) / (250 - 650) = 0.5, so with the default depths z = 0.5 * 1.8 *
		// -1 + -0.1 = -1.0.
		float normalizedPosY = (posY - MIN_Y_POSITION) / (MAX_Y_POSITION - MIN_Y_POSITION);
		float posZ = (normalizedPosY * (FARTHEST_Z_POSITION - NEAREST_Z_POSITION) * -1) + FARTHEST_Z_POSITION;

		movingObject.transform.position = new Vector3(posX, posY, posZ);
		movingObject.BaseSpeed = Random.Range(MIN_BASE_SPEED, MAX_BASE_SPEED);
	}

	protected virtual void ResetCloud(ScrollingBackgroundMovingObject movingObject)
	{
		float posX = m_RightScreenEdge + movingObject.Width / 2;
		float posY = Random.Range(MIN_Y_POSITION, MAX_Y_POSITION);
		float normalizedPosY = (posY - MIN_Y_POSITION) / (MAX_Y_POSITION - MIN_Y_POSITION);
		float posZ = (normalizedPosY * (FARTHEST_Z_POSITION - NEAREST_Z_POSITION) * -1) + FARTHEST_Z_POSITION;

		movingObject.transform.position = new Vector3(posX, posY, posZ);
		movingObject.BaseSpeed = Random.Range(MIN_BASE_SPEED, MAX_BASE_SPEED);
	}
	#endregion
}
