/*
 * Type-safe set of ids for the heatwave robot's states. SprayController and the heatwave states
 * pass these static instances when switching states and compare them with CurrentState.StateId. A
 * string converts through TypeSafeEnum's ImplicitOperator, and the "as" cast yields null when that
 * result is not of this type.
 */
using UnityEngine;

public class eHeatwaveSprayStateId : TypeSafeEnum
{
    public static implicit operator eHeatwaveSprayStateId(string value)
    {
        return ImplicitOperator(value) as eHeatwaveSprayStateId;
    }

    public static readonly eHeatwaveSprayStateId IDLE_STATE = new eHeatwaveSprayStateId();
    public static readonly eHeatwaveSprayStateId SPRAYING_STATE = new eHeatwaveSprayStateId();
    public static readonly eHeatwaveSprayStateId INTRO_STATE = new eHeatwaveSprayStateId();
    public static readonly eHeatwaveSprayStateId WALKING_STATE = new eHeatwaveSprayStateId();
    public static readonly eHeatwaveSprayStateId WALKING_SPRAYING_STATE = new eHeatwaveSprayStateId();
    public static readonly eHeatwaveSprayStateId WALKING_WITHOUT_SPRAYING_STATE = new eHeatwaveSprayStateId();
    public static readonly eHeatwaveSprayStateId STUN_STATE = new eHeatwaveSprayStateId();
    public static readonly eHeatwaveSprayStateId PAYOFF_STATE = new eHeatwaveSprayStateId();
}
