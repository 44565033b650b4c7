/*
 * Electrified object that drives a turbine generator. Animated power changes start or stop the
 * generator, while the immediate ones set it directly to online or offline.
 */
using UnityEngine;

public class GeneratorElectrifiedObject : ElectrifiedObject
{
    [SerializeField]
    private TurbineGenerator m_TurbineGenerator;

    protected override void Awake()
    {
        base.Awake();
        if (m_TurbineGenerator == null)
        {
            // When none is assigned, this falls back to the first TurbineGenerator found on this
            // object or its children.
            m_TurbineGenerator = GetComponentInChildren<TurbineGenerator>();
        }
    }

    public override void OnPowerUp()
    {
        base.OnPowerUp();
        m_TurbineGenerator.StartGenerator();
    }

    public override void OnPowerShutDown()
    {
        base.OnPowerShutDown();
        m_TurbineGenerator.StopGenerator();
    }

    protected override void OnPowerUpImmediate()
    {
        base.OnPowerUpImmediate();
        m_TurbineGenerator.SetGeneratorState(TurbineGenerator.eGeneratorState.ONLINE);
    }

    protected override void OnPowerShutDownImmediate()
    {
        base.OnPowerShutDownImmediate();
        m_TurbineGenerator.SetGeneratorState(TurbineGenerator.eGeneratorState.OFFLINE);
    }
}
