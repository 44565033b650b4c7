/*
 * Chains city pieces end to end. At Init, every piece after the first is placed after the current
 * last one, and a piece that scrolls off is moved to follow it. m_CurrentLastObjectIndex steps
 * cyclically through the list instead of tracking positions.
 */
using UnityEngine;

public class FarCityController : MovingObjectController
{
	protected int m_CurrentLastObjectIndex;

	public override void Init(float rightScreenEdge, float leftScreenEdge, float speedMultiplier)
	{
		base.Init(rightScreenEdge, leftScreenEdge, speedMultiplier);

		m_CurrentLastObjectIndex = 0;

		for (int i = 0; i < m_BackgroundMovingObjects.Count; ++i)
		{
			if (i > 0)
			{
				MoveObjectAfterLastCityObject(m_BackgroundMovingObjects[i]);
			}
			m_BackgroundMovingObjects[i].m_OnOutOfScreen += MoveObjectAfterLastCityObject;
		}
	}

	protected virtual void MoveObjectAfterLastCityObject(ScrollingBackgroundMovingObject movingObject)
	{
		var lastCityObject = m_BackgroundMovingObjects[m_CurrentLastObjectIndex];

		float posX = lastCityObject.EndAnchor.position.x;
		// Puts the piece's centre half a width past the end anchor; an anchor at 1000 with width
		// 400 gives x 1200.
		float posXUpdate = posX + movingObject.Width/2;

		movingObject.transform.position = new Vector3(posXUpdate, movingObject.transform.position.y, movingObject.transform.position.z);

		m_CurrentLastObjectIndex++;
		// Wraps after the last index, so three pieces go 0, 1, 2, 0.
		if (m_CurrentLastObjectIndex == m_BackgroundMovingObjects.Count)
		{
			m_CurrentLastObjectIndex = 0;
		}
	}
}
