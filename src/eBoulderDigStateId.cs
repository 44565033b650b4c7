/*
 * Type-safe identifiers for the four boulder states. Each is a distinct static instance, and a
 * string converts implicitly to an identifier through the base class lookup.
 */
using UnityEngine;


/// <summary>
/// TypeSafeEnum class for states identifiers.
/// </summary>
public class eBoulderDigStateId : TypeSafeEnum {
  public static readonly eBoulderDigStateId IDLE_STATE = new eBoulderDigStateId();
  public static readonly eBoulderDigStateId MOVE_STATE = new eBoulderDigStateId();
  public static readonly eBoulderDigStateId END_STATE = new eBoulderDigStateId();
  public static readonly eBoulderDigStateId INTRO_STATE = new eBoulderDigStateId();

  public static implicit operator eBoulderDigStateId(string value) {

    // The as cast yields null when the base lookup returns something other than an
    // eBoulderDigStateId.
    return ImplicitOperator(value) as eBoulderDigStateId;
  }
}
