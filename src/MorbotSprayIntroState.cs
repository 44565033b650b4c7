/*
 * Intro state that keeps touches disabled until the active state enables them.
 */
using UnityEngine;

public class MorbotSprayIntroState : MinigameIntroState
{
    public override void OnBegin()
    {
        base.OnBegin();
        m_MinigameContext.MinigameController.DisableTouches();
    }
}
