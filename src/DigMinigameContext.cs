/*
 * Dig-minigame context that adds no members and inherits all behaviour from MinigameContext.
 */
using UnityEngine;

using AppEvents;

public class DigMinigameContext : MinigameContext
{
}
