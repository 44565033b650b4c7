/*
 * Wildfire dig intro: runs the shared intro, then calls AnimateCameraFilter(4f, true) when a
 * camera handler instance exists.
 */
using UnityEngine;

public class WildfireDigIntroState : DigMinigameIntroState
{
    //***********************************************************
    // MinigameState overrides
    //***********************************************************
    public override void OnBegin()
    {
        base.OnBegin();
        if (MiniGameCameraHandler.Instance != null)
        {
            MiniGameCameraHandler.Instance.AnimateCameraFilter(4f, true);
        }
    }
}
