/*
 * Type-safe enum of blade hook state IDs with six static members. Strings convert to it implicitly
 * through the TypeSafeEnum ImplicitOperator helper.
 */
using UnityEngine;

public class eBladeHookStateId : TypeSafeEnum {

	#region Implicit casting methods
	
	/// <summary>
	/// Implicitly casts a string into a eBladeHookStateId. Required to convert
	/// this class into a TypeSafeEnum.
	/// </summary>
	public static implicit operator eBladeHookStateId(string value)
	{
		// The as cast yields null when the helper's result is not a blade hook state ID.
		return ImplicitOperator(value) as eBladeHookStateId;
	}
	
	#endregion

	#region TypeSafeEnum members

	public static readonly eBladeHookStateId IDLE_STATE                  = new eBladeHookStateId();
	public static readonly eBladeHookStateId THROW_STATE                  = new eBladeHookStateId();
	public static readonly eBladeHookStateId CATCH_STATE                  = new eBladeHookStateId();
	public static readonly eBladeHookStateId REEL_STATE                     = new eBladeHookStateId();
	public static readonly eBladeHookStateId INTRO_STATE                    = new eBladeHookStateId();
	public static readonly eBladeHookStateId OUTRO_STATE                      = new eBladeHookStateId();

	#endregion
}
