/*
 * Lit sign whose Animation clips follow the power state. Powering up plays the switch-on clip and
 * then loops the idle-on cycle. Shutting down plays the switch-off clip and then settles on the
 * idle-off clip. The immediate variants jump straight to the matching idle clip.
 */
using UnityEngine;

public class LightedSign : ElectrifiedObject
{
    private const string IDLE_POWER_DOWN_ANIMATION = "IdleOff";
    private const string POWER_DOWN_ANIMATION = "SwitchOff";
    private const string POWER_UP_ANIMATION = "SwitchOn";
    private const string LOOP_POWER_UP_ANIMATION = "IdleOnCycle";

    [SerializeField]
    protected Animation m_Animation;

    public override void OnPowerUp()
    {
        base.OnPowerUp();

        // A missing Animation only skips the visuals; the base call still updates the power flag
        // and the sign.
        if (m_Animation != null)
        {
            m_Animation.Play(POWER_UP_ANIMATION);
            // PlayQueued starts the loop only once SwitchOn finishes, so the sign does not cut to
            // its idle cycle mid-transition.
            m_Animation.PlayQueued(LOOP_POWER_UP_ANIMATION);
        }
    }

    public override void OnPowerShutDown()
    {
        base.OnPowerShutDown();

        if (m_Animation != null)
        {
            m_Animation.Play(POWER_DOWN_ANIMATION);
            m_Animation.PlayQueued(IDLE_POWER_DOWN_ANIMATION);
        }
    }

    protected override void OnPowerUpImmediate()
    {
        base.OnPowerUpImmediate();

        if (m_Animation != null)
        {
            m_Animation.Play(LOOP_POWER_UP_ANIMATION);
        }
    }

    protected override void OnPowerShutDownImmediate()
    {
        base.OnPowerShutDownImmediate();

        if (m_Animation != null)
        {
            m_Animation.Play(IDLE_POWER_DOWN_ANIMATION);
        }
    }
}
