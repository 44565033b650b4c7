/*
 * A type-safe set of human state identifiers, each held in its own static instance. An implicit
 * conversion from string delegates the lookup to the TypeSafeEnum base.
 */
using DG.Tweening;

public class eHumanStateId : TypeSafeEnum
{
	public static implicit operator eHumanStateId(string value)
	{
		// The as cast gives null when the base lookup returns something that is not an
		// eHumanStateId.
		return TypeSafeEnum.ImplicitOperator(value) as eHumanStateId;
	}

	public static readonly eHumanStateId NEED_HELP_STATE  = new eHumanStateId(); 
	public static readonly eHumanStateId MOUNTING_STATE   = new eHumanStateId(); 
	public static readonly eHumanStateId HOOKED_STATE   = new eHumanStateId();
	public static readonly eHumanStateId RESCUED_STATE   = new eHumanStateId();
	public static readonly eHumanStateId REVEAL_STATE	= new eHumanStateId();
	public static readonly eHumanStateId MOVE_STATE		= new eHumanStateId();
	public static readonly eHumanStateId NOT_SPAWNED_STATE = new eHumanStateId();
	public static readonly eHumanStateId HIDDEN_STATE = new eHumanStateId();
	public static readonly eHumanStateId TARGET_STATE = new eHumanStateId();
	public static readonly eHumanStateId IDLE_STATE = new eHumanStateId();
}
