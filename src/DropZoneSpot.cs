/*
 * Each spot holds at most one object. Add reparents the object under the spot and resets its local
 * transform values. ResetObject frees the spot without detaching the object.
 */
using UnityEngine;
using TelraTia.Extensions;

public class DropZoneSpot : MonoBehaviour
{
	protected GameObject m_Object;

	public virtual bool IsFree ()
	{
		return m_Object == null;
	}

	public virtual void Add (GameObject obj)
	{
		m_Object = obj;
		obj.transform.parent = transform;
		obj.transform.ResetLocalValues ();
	}

	public virtual void ResetObject ()
	{
		m_Object = null;
	}
}
