/// <summary>
/// Ids of the states of a MorbotsLiftContext.
/// </summary>
public class eMorbotsLiftStateId : TypeSafeEnum
{
	public static implicit operator eMorbotsLiftStateId(string value)
	{
		return TypeSafeEnum.ImplicitOperator(value) as eMorbotsLiftStateId;
	}

	public static readonly eMorbotsLiftStateId HURT_STATE     = new eMorbotsLiftStateId();
	public static readonly eMorbotsLiftStateId NEARPULL_STATE = new eMorbotsLiftStateId();
	public static readonly eMorbotsLiftStateId PULL_STATE     = new eMorbotsLiftStateId();
	public static readonly eMorbotsLiftStateId HOOKED_STATE   = new eMorbotsLiftStateId();
	public static readonly eMorbotsLiftStateId DROPPED_STATE  = new eMorbotsLiftStateId();
}
