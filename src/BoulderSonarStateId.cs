/*
 * Defines the six boulder state ids as static readonly instances of a type-safe enum. The implicit
 * conversion from string hands the value to TypeSafeEnum.ImplicitOperator and yields null when the
 * result is not a BoulderSonarStateId.
 */
using UnityEngine;

public class BoulderSonarStateId : TypeSafeEnum
{
    public static implicit operator BoulderSonarStateId(string value)
    {
        return ImplicitOperator(value) as BoulderSonarStateId;
    }

    public static readonly BoulderSonarStateId IDLE_STATE = new BoulderSonarStateId();
    public static readonly BoulderSonarStateId SMASHING_STATE = new BoulderSonarStateId();
    public static readonly BoulderSonarStateId WALKING_STATE = new BoulderSonarStateId();
    public static readonly BoulderSonarStateId VICTORY_STATE = new BoulderSonarStateId();
    public static readonly BoulderSonarStateId HOOKED_STATE = new BoulderSonarStateId();
    public static readonly BoulderSonarStateId DROPPING_STATE = new BoulderSonarStateId();
}
