/*
 * Adds nothing to the base state; it gives floating crates a distinct none-state type.
 */
using UnityEngine;

public class FloatingCrateNoneState : HookableObjectState
{
    public FloatingCrateNoneState()
    {

    }
}
