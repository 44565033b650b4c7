/*
 * Satellite dish that rotates its radar sprite while powered and idles it while unpowered.
 * Animated and immediate changes play the same clip, and m_Radar is required by all four.
 */
using UnityEngine;

public class SateliteDish : ElectrifiedObject
{
    protected const string POWER_ON_ANIM = "Rotate";
    protected const string POWER_OFF_ANIM = "Idle";

    [SerializeField] protected LandanoAnimatedSprite m_Radar;

    public override void OnPowerUp()
    {
        base.OnPowerUp();
        m_Radar.Play(POWER_ON_ANIM);
    }

    public override void OnPowerShutDown()
    {
        base.OnPowerShutDown();
        m_Radar.Play(POWER_OFF_ANIM);
    }

    protected override void OnPowerUpImmediate()
    {
        base.OnPowerUpImmediate();
        m_Radar.Play(POWER_ON_ANIM);
    }

    protected override void OnPowerShutDownImmediate()
    {
        base.OnPowerShutDownImmediate();
        m_Radar.Play(POWER_OFF_ANIM);
    }
}
