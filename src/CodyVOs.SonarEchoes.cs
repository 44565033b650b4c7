using System.Collections.Generic;

/// <summary>
/// Cody's sonar lines keyed by echo, apart from the rest so that CodyVOs does not wait on the
/// sonar minigame.
/// </summary>
public static partial class CodyVOs
{
    public static readonly Dictionary<BoulderSonarController.eEchoType, string> m_SonarEchoVOs = new Dictionary<BoulderSonarController.eEchoType, string>
    {
        { BoulderSonarController.eEchoType.ON_TARGET, VOConstants.TUTO_BO_SONAR_CHEER },
        { BoulderSonarController.eEchoType.NEAR_TARGET, VOConstants.TUTO_BO_SONAR_09 },
        { BoulderSonarController.eEchoType.OFF_TARGET, VOConstants.TUTO_BO_SONAR_10 }
    };
}
