using UnityEngine;

/// <summary>
/// Main menu state.
/// To be children of the MainMenuStateManager.
/// </summary>
public class MainMenuState : State
{
	#region const + var

	/// <summary>
	/// Context used by the state manager
	/// </summary>
	protected MainMenuContext m_Context;

	/// <summary>
	/// allow/disallow touches during this state
	/// </summary>
	[SerializeField]
	protected bool m_EnableTouch = false;

	/// <summary>
	/// ID to trigger this state
	/// </summary>
	[SerializeField]
	[TypeSafeEnum(typeof(eMainMenuStateId))]
	protected string m_MainMenuStateId = eMainMenuStateId.NONE;

	/// <summary>
	/// state to trigger next (needed when the requirements are missing, and thus no event is sent to change states)
	/// </summary>
	[SerializeField]
	[TypeSafeEnum(typeof(eMainMenuStateId))]
	protected string m_NextMainMenuStateId = eMainMenuStateId.NONE;

	#endregion

	#region unity funcs

	protected virtual void Awake()
	{
		// The serialized IDs are copied into the base state in Awake so the manager can route them
		// before any state begins.
		StateId = m_MainMenuStateId;
		NextStateID = m_NextMainMenuStateId;
	}
	#endregion

	#region base funcs

	public override void OnBegin()
	{
		base.OnBegin();

		// Touch handling follows each state's setting; pending touches are cancelled when it is
		// off so none carry over.
		SingletonComponent<TouchManager>.Instance.IsHandlingTouches = m_EnableTouch;
		if (!SingletonComponent<TouchManager>.Instance.IsHandlingTouches)
		{
			SingletonComponent<TouchManager>.Instance.CancelAllTouches();
		}
	}

	public override void AssignContext(Context context)
	{
		base.AssignContext(context);
		// m_Context stays null when the context is not a MainMenuContext.
		if (context is MainMenuContext)
		{
			m_Context = m_CurrentContext as MainMenuContext;
		}
	}
	#endregion

	public virtual void OnLosingFocus()
	{

	}

	public virtual void OnFocusGained()
	{

	}
}
