/*
 * Places dropped objects into an ordered list of spots, filling the first free spot in list order.
 * IsFull and GetNextFreeSpot both scan m_DropZoneSpots in order. Add uses the spot it is given, or
 * else the next free one. When no spot is free, Add moves the object to the zone's own position
 * and logs a warning instead of failing.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropZone : MonoBehaviour
{
	[SerializeField]
	protected Collider2D 				m_Collider;
	[SerializeField]
	protected List<DropZoneSpot> 		m_DropZoneSpots = new List<DropZoneSpot> ();

	protected List<GameObject>			m_ObjectsInZone = new List<GameObject> ();

	/// <summary>
	/// With no spots configured, the zone reports itself full and every Add goes to the fallback
	/// placement.
	/// </summary>
	public virtual bool IsFull ()
	{
		foreach (DropZoneSpot dropZoneSpot in m_DropZoneSpots) {
			if (dropZoneSpot.IsFree ()) {
				return false;
			}
		}

		return true;
	}

	public virtual DropZoneSpot GetNextFreeSpot ()
	{
		foreach (DropZoneSpot dropZoneSpot in m_DropZoneSpots) {
			if (dropZoneSpot.IsFree ()) {
				return dropZoneSpot;
			}
		}

		return null;
	}

	public virtual void Add (GameObject obj, DropZoneSpot dropZoneSpot = null)
	{
		if (dropZoneSpot == null) {
			dropZoneSpot = GetNextFreeSpot ();
		}

		if (dropZoneSpot != null) {
			dropZoneSpot.Add (obj);
		} else {
			PlaceObject (obj);
			Debug.LogWarning ("There is no more free DropZoneSpot");
		}
	}

	public virtual bool IsPointOverlapCollider (Vector3 point)
	{
		// Without a collider, no point is ever over the zone.
		if (m_Collider != null) {
			return m_Collider.OverlapPoint(point);
		}
		return false;
	}

	protected virtual void PlaceObject (GameObject obj)
	{
		obj.transform.position = transform.position;
	}
}
