/*
 * Ladder minigame context that adds no members to the base minigame context.
 */
using UnityEngine;

public class LadderContext : MinigameContext
{
    public LadderContext()
    : base()
    {
    }
}
