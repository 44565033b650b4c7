/*
 * Declares the four character selection state ids as a type-safe enum with implicit conversions to
 * and from string, plus a base state holding the id picked in the inspector and a typed reference
 * to the context. Subclasses override GetNextStateId and the equip and unequip hooks, which do
 * nothing here.
 */
using UnityEngine;

public class eCharacterSelectionStateId : TypeSafeEnum
{
	public static readonly eCharacterSelectionStateId INTRO_STATE = new eCharacterSelectionStateId();
	public static readonly eCharacterSelectionStateId EQUIP_STATE = new eCharacterSelectionStateId();
	public static readonly eCharacterSelectionStateId PLAY_STATE = new eCharacterSelectionStateId();
	public static readonly eCharacterSelectionStateId OUTRO_STATE = new eCharacterSelectionStateId();

	public static implicit operator eCharacterSelectionStateId(string value)
	{
		return CastedImplicitOperator<eCharacterSelectionStateId>(value);
	}

	public static implicit operator string(eCharacterSelectionStateId typeSafeEnum)
	{
		return typeSafeEnum.Value;
	}
}


public class CharacterSelectionState : State
{
	[TypeSafeEnum(typeof(eCharacterSelectionStateId))]
	public string m_CharacterSelectionStateId;

	protected CharacterSelectionContext m_CharacterSelectionContext = null;

	protected virtual void Awake()
	{
		StateId = m_CharacterSelectionStateId;
	}

	public override void AssignContext(Context context)
	{
		m_CurrentContext = context;
		// The cast throws InvalidCastException if any other kind of Context is assigned.
		m_CharacterSelectionContext = (CharacterSelectionContext)context;

		// Assigned again here so the id is set even if this runs before Awake.
		StateId = m_CharacterSelectionStateId;
	}

	public override string GetNextStateId()
	{
		// Null means no follow-on state unless a subclass overrides this.
		return null;
	}

	public virtual void OnCharacterEquipped()
	{

	}

	public virtual void OnCharacterUnequipped()
	{

	}
}
