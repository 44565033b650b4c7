/*
 * Active dig-minigame state whose OnBegin only runs the base MinigameActiveState behaviour.
 */
using UnityEngine;

public class DigMinigameActiveState : MinigameActiveState
{
    //***********************************************************
    // MinigameActiveState overrides
    //***********************************************************
    public override void OnBegin()
    {
        base.OnBegin();
    }
}
