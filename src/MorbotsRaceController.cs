/*
 * Keeps updating moving objects while the minigame context has no active state.
 */
using UnityEngine;

public class MorbotsRaceController : RaceController 
{
    protected override void Update() 
    {
        base.Update();

		if( m_MinigameContext.CurrentState == null )
        {
            m_SpeedController.UpdateAllMovingObjects();
        }
    }
}
