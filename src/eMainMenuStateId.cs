/// <summary>
/// Defines ten main-menu state values as static readonly instances of this TypeSafeEnum subclass,
/// each made with the parameterless constructor. Implicit conversions let a string stand in for
/// this type by handing it to the base CastedImplicitOperator, and turn a state back into a string
/// through its Value. Converting a null instance to string throws a NullReferenceException.
/// </summary>
public class eMainMenuStateId : TypeSafeEnum
{
	public eMainMenuStateId()
	{
	}

	public static implicit operator eMainMenuStateId(string value) 
	{
		return CastedImplicitOperator<eMainMenuStateId>(value);
	}

	public static implicit operator string(eMainMenuStateId typeSafeEnum) 
	{
		return typeSafeEnum.Value;
	}

	public static readonly eMainMenuStateId NONE				= new eMainMenuStateId();
	public static readonly eMainMenuStateId RETURNING_USER_STATE = new eMainMenuStateId();
	public static readonly eMainMenuStateId INTRO_STATE 		= new eMainMenuStateId();
	public static readonly eMainMenuStateId PAYOFF_STATE 		= new eMainMenuStateId();
	public static readonly eMainMenuStateId SAFETY_TIP_STATE 	= new eMainMenuStateId();
	public static readonly eMainMenuStateId MARKETING_PAYOFF	= new eMainMenuStateId();
	public static readonly eMainMenuStateId MORROCO_APPEARING_STATE = new eMainMenuStateId();
	public static readonly eMainMenuStateId DISASTER_APPEARING_STATE = new eMainMenuStateId();
	public static readonly eMainMenuStateId ACTIVE_STATE 		= new eMainMenuStateId();
	public static readonly eMainMenuStateId OUTRO_STATE 		= new eMainMenuStateId();
}
