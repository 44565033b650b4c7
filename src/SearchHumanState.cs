/*
 * Base for the search-human states. It copies its serialized id into StateId on Awake and keeps a
 * typed reference to the context when that context is a SearchHumanContext. Its empty light
 * handlers let subclasses react only to the events they need.
 */
using UnityEngine;

public class SearchHumanState : State
{
	#region Variables
	[TypeSafeEnum(typeof(eSearchHumanStateId))]
	public string m_SearchHumanStateId;

	protected SearchHumanContext m_SearchHumanContext;

	#endregion Variables

	#region Methods

	protected virtual void Awake()
	{
		StateId = m_SearchHumanStateId;
	}

	public override void AssignContext(Context context)
	{
		base.AssignContext(context);

		if(context is SearchHumanContext)
		{
			m_SearchHumanContext = m_CurrentContext as SearchHumanContext;
		}
	}

	#region EVENT LISTENER

	public virtual void OnLightShining()
	{
	}

	public virtual void OnLightNotShining()
	{
	}

	#endregion EVENT LISTENER

	#endregion Methods
}
