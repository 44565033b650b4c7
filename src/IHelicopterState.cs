/*
 * Declares the helicopter state identifiers as static instances of a type-safe enum, one per
 * state. The implicit string conversion passes through ImplicitOperator and an "as" cast, so any
 * result that is not this type becomes null.
 */
using UnityEngine;

public class eHelicopterStateId : TypeSafeEnum {
    public static readonly eHelicopterStateId IDLE_STATE = new eHelicopterStateId();
    public static readonly eHelicopterStateId GOTO_STATE = new eHelicopterStateId();
    public static readonly eHelicopterStateId LIFTING_STATE = new eHelicopterStateId();
    public static readonly eHelicopterStateId DROPPING_STATE = new eHelicopterStateId();
    public static readonly eHelicopterStateId INTRO_STATE = new eHelicopterStateId();
    public static readonly eHelicopterStateId OUTRO_STATE = new eHelicopterStateId();

    public static implicit operator eHelicopterStateId(string value) {
        return ImplicitOperator (value) as eHelicopterStateId;
    }
}
