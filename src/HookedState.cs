/*
 * Adds nothing to HumanState; all behavior comes from the base class.
 */
using UnityEngine;

public class HookedState : HumanState
{
}
