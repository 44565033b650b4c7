/*
 * Minigame context for the spray game, adding nothing to MinigameContext.
 */
using UnityEngine;

public class SprayContext : MinigameContext
{
}
