/*
 * Base for helicopter states. It copies the inspector id into StateId and keeps a typed
 * HelicopterContext once one is assigned.
 */
using UnityEngine;

public class HelicopterState : CommonState {

	[TypeSafeEnum (typeof (eHelicopterStateId))]
	public string m_HelicopterStateId;
	protected HelicopterContext m_HelicopterContext;

	protected virtual void Awake()
	{
		StateId = m_HelicopterStateId;
	}

	/// <summary>
	/// Does nothing by default, so an override must call OnVOHintEnded itself.
	/// </summary>
	public virtual void PlayVOHint()
	{

	}

	public override void AssignContext (Context context)
	{
		base.AssignContext (context);

		if( context is HelicopterContext )
		{
			m_HelicopterContext = m_CurrentContext as HelicopterContext;
		}
	}

	protected virtual void OnVOHintEnded()
	{
		m_HelicopterContext.OnVOHintEnded();
	}
}
