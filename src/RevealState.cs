/*
 * Adds nothing to HumanState, so only the inherited start, loop and end animation flow runs.
 */
using UnityEngine;

public class RevealState : HumanState
{
	
}
