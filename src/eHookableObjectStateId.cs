/// <summary>
/// Type-safe ids for hookable object states; NONE_STATE marks objects not yet in play.
/// </summary>
public class eHookableObjectStateId : TypeSafeEnum 
{
	#region Implicit casting methods
	
	/// <summary>
	/// Implicitly casts a string into a eHookableObjectStateId. Required to convert
	/// this class into a TypeSafeEnum.
	/// </summary>
	public static implicit operator eHookableObjectStateId(string value)
	{
		// Converts a serialized string to the matching member; the result is null if the cast does
		// not produce this type.
		return ImplicitOperator(value) as eHookableObjectStateId;
	}
	
	#endregion

	#region TypeSafeEnum members

	public static readonly eHookableObjectStateId NORMAL_STATE = new eHookableObjectStateId();
	public static readonly eHookableObjectStateId HOOKED_STATE = new eHookableObjectStateId();
	public static readonly eHookableObjectStateId CAUGHT_STATE = new eHookableObjectStateId();
    public static readonly eHookableObjectStateId NONE_STATE = new eHookableObjectStateId();

	#endregion
}
