/*
 * Plays the Victory clip on entry and returns the boulder to idle once that clip reports
 * finishing, which needs the clip to be non-looping.
 */
using UnityEngine;

public class BoulderSonarVictoryState : BoulderSonarState
{
    protected const string VICTORY_ANIMATION = "Victory";

    public override void OnBegin()
    {
        base.OnBegin();
        m_BoulderSonar.PlayAnimation(VICTORY_ANIMATION);
    }

    public override void OnAnimationFinished(string animationName)
    {
        base.OnAnimationFinished(animationName);
        if (animationName.Equals(VICTORY_ANIMATION))
        {
            m_BoulderSonar.SetCurrentState( BoulderSonarStateId.IDLE_STATE );
        }
    }
}
