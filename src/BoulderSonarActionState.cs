/*
 * Active state for the boulder sonar minigame, adding nothing to its base.
 */
using UnityEngine;

public class BoulderSonarActionState : MinigameActiveState
{
}
