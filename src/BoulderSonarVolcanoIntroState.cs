/*
 * Volcano variant of the intro. OnBegin makes the meteor race fall, and when the meteor lands
 * OnMeteorFallen cuts the electricity. After 2.5 s it starts the boulder drop event and puts the
 * controller's boulder into its hooked state. CodyController plays the intro voice-over keyed by
 * the disaster only when the current disaster is the volcano. The meteor controller is initialised
 * at Awake and switched to its looping display when the state ends.
 */
using System.Collections;
using UnityEngine;

public class BoulderSonarVolcanoIntroState : BoulderSonarIntroState
{
    [SerializeField]
    private MeteorRaceObstacle m_MeteorRace;
    [SerializeField]
    private MeteorController m_MeteorController;
    [SerializeField]
    private BladesBoulderDropEvent m_BoulderDropEvent;

    protected override void Awake()
    {
        base.Awake();
        if (m_MeteorController != null)
        {
            m_MeteorController.Init();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Stops a pending WaitForPowerDown so the boulder drop does not start after this state is
        // destroyed.
        StopAllCoroutines();
    }

    public override void OnBegin()
    {
        base.OnBegin();
        if (m_MeteorRace != null)
        {
            m_MeteorRace.Fall();
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();
        if (m_MeteorController != null)
        {
            m_MeteorController.ShowInLoop();
        }
    }

    public void OnMeteorFallen()
    {
        ((BoulderSonarController)MinigameController.Instance).ShutDownElectricity();
        StartCoroutine("WaitForPowerDown");
    }

    protected IEnumerator WaitForPowerDown()
    {
        yield return new WaitForSeconds(2.5f);

        m_BoulderDropEvent.StartEvent();
        ((BoulderSonarController)MinigameController.Instance).Boulder.SetCurrentState(BoulderSonarStateId.HOOKED_STATE);

        if (Singleton<MissionManager>.Instance.CurrentDisaster == GameEnums.eDisasterType.VOLCANO)
        {
            SingletonComponent<CodyController>.Instance.Play(CodyVOs.m_SonarIntrosVOs[Singleton<MissionManager>.Instance.CurrentDisaster]);
        }
    }
}
