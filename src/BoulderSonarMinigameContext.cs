/*
 * Minigame context for the boulder sonar game, adding nothing to its base.
 */
using UnityEngine;

public class BoulderSonarMinigameContext : MinigameContext
{
}
