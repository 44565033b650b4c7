/// <summary>
/// Intro state that has Cody speak a line chosen for the current disaster when it begins, then
/// queue every general sonar intro line when it ends.
/// </summary>
public class BoulderSonarIntroState : MinigameIntroState
{
    public override void OnBegin()
    {
        base.OnBegin();

        // Volcano missions skip the disaster line, so only the other disasters need an entry in
        // the intro table.
        if (Singleton<MissionManager>.Instance.CurrentDisaster != GameEnums.eDisasterType.VOLCANO)
        {
            SingletonComponent<CodyController>.Instance.Play(CodyVOs.m_SonarIntrosVOs[Singleton<MissionManager>.Instance.CurrentDisaster], CodyController.eAnimationType.Idle, true);
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();

        // Every general intro line is played in order.
        foreach (var vo in CodyVOs.m_SonarGeneralIntroVOs)
        {
            SingletonComponent<CodyController>.Instance.Play(vo, CodyController.eAnimationType.Idle, false);
        }
    }
}
