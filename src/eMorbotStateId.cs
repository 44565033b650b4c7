/// <summary>
/// String-backed type-safe enum of the five morbot state ids; the implicit conversion turns a
/// string into an instance through TypeSafeEnum.ImplicitOperator and yields null if that result is
/// not an eMorbotStateId.
/// </summary>
public class eMorbotStateId : TypeSafeEnum
{
  //------------------------------------------------------------------------
  public static implicit operator eMorbotStateId(string value)
  {
    return TypeSafeEnum.ImplicitOperator(value) as eMorbotStateId;
  }

  //------------------------------------------------------------------------
  public static readonly eMorbotStateId NOT_SPAWNED     = new eMorbotStateId();
  public static readonly eMorbotStateId FLY_STATE       = new eMorbotStateId();
  public static readonly eMorbotStateId WALKING_STATE   = new eMorbotStateId();
  public static readonly eMorbotStateId SHOOT_STATE     = new eMorbotStateId();
  public static readonly eMorbotStateId STUN_STATE      = new eMorbotStateId();
}
