/*
 * Defines the chase search state ids as distinct static instances of a type-safe enum. The
 * implicit string conversion passes the name to TypeSafeEnum.ImplicitOperator and casts the result
 * with "as", so it yields null when that result is not an eChaseSearchStateId.
 */
using UnityEngine;

public class eChaseSearchStateId : TypeSafeEnum
{
    public static readonly eChaseSearchStateId IDLE_STATE = new eChaseSearchStateId();
    public static readonly eChaseSearchStateId MOVING_STATE = new eChaseSearchStateId();
    public static readonly eChaseSearchStateId RESCUING_STATE = new eChaseSearchStateId();
    public static readonly eChaseSearchStateId INTRO_STATE = new eChaseSearchStateId();
    public static readonly eChaseSearchStateId OUTRO_STATE = new eChaseSearchStateId();

    public static implicit operator eChaseSearchStateId(string value)
    {
        return TypeSafeEnum.ImplicitOperator(value) as eChaseSearchStateId;
    }
}
