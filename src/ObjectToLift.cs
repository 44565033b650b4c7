/*
 * A liftable object. It records its pose at Init, forwards lift events to its state context and
 * can be restored to the recorded pose.
 */
using UnityEngine;

public class ObjectToLift : MonoBehaviour {
	[SerializeField]
	protected ObjectToLiftContext m_ObjectToLiftContext;
	protected Transform m_InitialParent;
	protected Vector3 m_InitialPosition;
	protected Vector3 m_InitialEulerAngle;
	protected Vector3 m_InitialLocalScale;

	public virtual void Init()
	{
		m_InitialParent = transform.parent;
		m_InitialPosition = transform.position;
		m_InitialEulerAngle = transform.eulerAngles;
		m_InitialLocalScale = transform.localScale;
		m_ObjectToLiftContext.Init ();
	}

	public virtual void ResetObject()
	{
		// The parent is restored first because localScale is relative to it. Init then records the
		// same pose again and puts the context back to idle.
		transform.parent = m_InitialParent;
		transform.position = m_InitialPosition;
		transform.eulerAngles = m_InitialEulerAngle;
		transform.localScale = m_InitialLocalScale;
		Init ();
	}

	public virtual void OnObjectLifting()
	{
		m_ObjectToLiftContext.OnObjectLifting ();
	}

	public virtual void OnObjectDropping()
	{
		m_ObjectToLiftContext.OnObjectDropping ();
	}

	public virtual void OnObjectDropped()
	{
		m_ObjectToLiftContext.OnObjectDropped ();
	}

	public virtual bool IsMoveable()
	{
		// With no current state the object counts as moveable; a state that is not an
		// ObjectToLiftState makes the cast null and the call throw.
		return m_ObjectToLiftContext.CurrentState == null || (m_ObjectToLiftContext.CurrentState as ObjectToLiftState).IsMoveable ();
	}
}
