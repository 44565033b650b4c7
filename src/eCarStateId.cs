/*
 * Declares the car state identifiers that CarContext passes to GetState and SetCurrentState.
 */
using UnityEngine;

/// <summary>
/// Enumeration of different state for the car in the minigame
/// </summary>
public class eCarStateId : TypeSafeEnum 
{
    public static readonly eCarStateId NORMAL_STATE          = new eCarStateId();
    public static readonly eCarStateId CHANGE_LANE_STATE     = new eCarStateId();
    public static readonly eCarStateId ACCIDENT_STATE        = new eCarStateId();
    public static readonly eCarStateId INTRO_STATE           = new eCarStateId();
    public static readonly eCarStateId OUTRO_STATE           = new eCarStateId();

    /// <summary>
    /// Converts a string through the base lookup; the as cast yields null when the result isn't an
    /// eCarStateId.
    /// </summary>
    public static implicit operator eCarStateId(string value) 
        {return TypeSafeEnum.ImplicitOperator(value) as eCarStateId;}
}
