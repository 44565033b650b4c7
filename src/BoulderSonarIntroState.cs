public class BoulderSonarIntroState : MinigameIntroState
{
    public override void OnBegin()
    {
        base.OnBegin();

        // The volcano disaster has no intro line here; every other disaster plays its own.
        if (Singleton<MissionManager>.Instance.CurrentDisaster != GameEnums.eDisasterType.VOLCANO)
        {
            SingletonComponent<CodyController>.Instance.Play(CodyVOs.m_SonarIntrosVOs[Singleton<MissionManager>.Instance.CurrentDisaster], CodyController.eAnimationType.Idle, true);
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();

        // The loop bound is the echo-line count but it indexes the general intro lines, so both
        // collections must be at least that long.
        for (int i = 0; i < CodyVOs.m_SonarEchoVOs.Count; ++i)
        {
            SingletonComponent<CodyController>.Instance.Play(CodyVOs.m_SonarGeneralIntroVOs[i], CodyController.eAnimationType.Idle, false);
        }
    }
}
