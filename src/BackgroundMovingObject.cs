/*
 * Moves left in local x by MovementSpeed per second after the base update, and exposes its begin
 * and end anchors so controllers can place it.
 */
using UnityEngine;

public class BackgroundMovingObject : ScrollingBackgroundMovingObject
{
	public Transform BeginAnchor {
		get { return m_BeginAnchor; } }
	public Transform EndAnchor {
		get { return m_EndAnchor; } }

	#region Internal Implementation
	protected override void UpdatePosition()
	{
		base.UpdatePosition();
		Vector3 pos = transform.localPosition;
		pos.x -= MovementSpeed * Time.deltaTime;
		transform.localPosition = pos;
	}
	#endregion
}
