using UnityEngine;

/// <summary>
/// Plays the smash once and returns to idle; the controller times the hit from FistsHitGroundTime.
/// </summary>
public class BoulderSonarSmashState : BoulderSonarState
{
    protected const string SMASH_ANIMATION = "Smash";

    [SerializeField]
    protected float m_FistsHitGroundTime = 0.5f;

    public float FistsHitGroundTime
    {
        get { return m_FistsHitGroundTime; }
    }

    public override void OnBegin()
    {
        base.OnBegin();
        m_BoulderSonar.PlayAnimation(SMASH_ANIMATION);
    }

    public override void OnAnimationFinished(string animationName)
    {
        base.OnAnimationFinished(animationName);
        if (animationName.Equals(SMASH_ANIMATION))
        {
            m_BoulderSonar.SetCurrentState(BoulderSonarStateId.IDLE_STATE);
        }
    }
}
