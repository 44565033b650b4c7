/*
 * Holds the scrolling background pieces, initializes each one with the screen edges and speed
 * multiplier, and passes speed changes to all of them; subclasses add placement on top of this
 * Init.
 */
using System.Collections.Generic;

using UnityEngine;

public class MovingObjectController : MonoBehaviour
{
	[SerializeField]
	protected List<BackgroundMovingObject> m_BackgroundMovingObjects = new List<BackgroundMovingObject>();

	public virtual void Init(float rightScreenEdge, float leftScreenEdge, float speedMultiplier)
	{
		for (int i = 0; i < m_BackgroundMovingObjects.Count; ++i)
		{
			m_BackgroundMovingObjects[i].Init(rightScreenEdge, leftScreenEdge, speedMultiplier, true);
		}
	}

	public virtual void OnSpeedChange(float speed)
	{
		for (int i = 0; i < m_BackgroundMovingObjects.Count; ++i)
		{
			m_BackgroundMovingObjects[i].SpeedMultiplier = speed;
		}
	}
}
