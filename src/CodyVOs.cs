/*
 * Static collections of VO names for Cody: arrays and lists to pick from, and dictionaries that
 * map a disaster type or a bot name to its line or lines. The sonar echo lines sit in the other
 * part of this partial class. Readonly fixes each field but not the contents of its list or
 * dictionary, which stay changeable and are shared by every user.
 */
using System.Collections.Generic;

/// <summary>
/// The sets of lines Cody picks from in the minigames, keyed where a line depends on the disaster,
/// the bot or the echo.
/// </summary>
public static partial class CodyVOs
{
    /// <summary>
    /// Arrays can go straight to CodyController's Play overload that picks one line at random.
    /// </summary>
    public static readonly string[] ALL_CIVILIANS_RESCUED_VOS = { VOConstants.ACHIEVEMENT_CIVILIANS_00, VOConstants.ACHIEVEMENT_CIVILIANS_01 };

    /// <summary>
    /// These are the same two lines as the last two BOULDER payoff lines.
    /// </summary>
    public static readonly string[] MORBOT_OUTRO_VOS = { VOConstants.PAYOFF_MG_BO_02, VOConstants.PAYOFF_MG_BO_03 };

    /// <summary>
    /// A List, unlike the arrays above, so CodyController's array overload of Play does not take it
    /// directly.
    /// </summary>
    public static readonly List<string> m_CongratulationVOs = new List<string>
    {
        VOConstants.CONGRATS_01, VOConstants.CONGRATS_02, VOConstants.CONGRATS_03, VOConstants.CONGRATS_04, VOConstants.CONGRATS_05,
        VOConstants.CONGRATS_06, VOConstants.CONGRATS_07, VOConstants.CONGRATS_08, VOConstants.CONGRATS_09, VOConstants.CONGRATS_10
    };

    /// <summary>
    /// Ten cheer lines, kept apart from the general congratulations.
    /// </summary>
    public static readonly List<string> m_MorbotsCongratulationVOs = new List<string>
    {
        VOConstants.CHEER_01, VOConstants.CHEER_02, VOConstants.CHEER_03, VOConstants.CHEER_04, VOConstants.CHEER_05,
        VOConstants.CHEER_06, VOConstants.CHEER_07, VOConstants.CHEER_08, VOConstants.CHEER_09, VOConstants.CHEER_010
    };

    /// <summary>
    /// These are the same two lines as the last two HEATWAVE payoff lines.
    /// </summary>
    public static readonly List<string> m_SprayOutroVOs = new List<string> { VOConstants.PAYOFF_MG_HW_02, VOConstants.PAYOFF_MG_HW_03 };

    /// <summary>
    /// Keyed by the bot type's name.
    /// </summary>
    public static readonly Dictionary<string, string[]> m_PayoffDictionary = new Dictionary<string, string[]>
    {
        { "BLADES", new[] { VOConstants.PAYOFF_MG_BL_01, VOConstants.PAYOFF_MG_BL_02, VOConstants.PAYOFF_MG_BL_03 } },
        { "BOULDER", new[] { VOConstants.PAYOFF_MG_BO_01, VOConstants.PAYOFF_MG_BO_02, VOConstants.PAYOFF_MG_BO_03 } },
        { "CHASE", new[] { VOConstants.PAYOFF_MG_CH_01, VOConstants.PAYOFF_MG_CH_02, VOConstants.PAYOFF_MG_CH_03 } },
        { "HEATWAVE", new[] { VOConstants.PAYOFF_MG_HW_01, VOConstants.PAYOFF_MG_HW_02, VOConstants.PAYOFF_MG_HW_03 } }
    };

    /// <summary>
    /// Only VOLCANO has an entry, so a lookup for any other disaster needs TryGetValue or
    /// ContainsKey; the indexer throws KeyNotFoundException for a missing key.
    /// </summary>
    public static readonly Dictionary<GameEnums.eDisasterType, string> m_RaceIntrosVOs = new Dictionary<GameEnums.eDisasterType, string>
    {
        { GameEnums.eDisasterType.VOLCANO, VOConstants.TUTO_CH_RACE_01 }
    };

    /// <summary>
    /// Three alternative lines for the same moment.
    /// </summary>
    public static readonly List<string> m_RaceObstacleAppearVOs = new List<string> { VOConstants.TUTO_CH_RACE_05, VOConstants.TUTO_CH_RACE_06, VOConstants.TUTO_CH_RACE_07 };

    /// <summary>
    /// One line for each disaster that has a search.
    /// </summary>
    public static readonly Dictionary<GameEnums.eDisasterType, string> m_SearchIntroVOs = new Dictionary<GameEnums.eDisasterType, string>
    {
        { GameEnums.eDisasterType.VOLCANO, VOConstants.TUTO_CH_SEARCH_01 },
        { GameEnums.eDisasterType.WILDFIRE, VOConstants.TUTO_CH_SEARCH_02 },
        { GameEnums.eDisasterType.EARTHQUAKE, VOConstants.TUTO_CH_SEARCH_08 },
        { GameEnums.eDisasterType.AVALANCHE, VOConstants.TUTO_CH_SEARCH_09 }
    };

    /// <summary>
    /// One line for each disaster that has a sonar.
    /// </summary>
    public static readonly Dictionary<GameEnums.eDisasterType, string> m_SonarIntrosVOs = new Dictionary<GameEnums.eDisasterType, string>
    {
        { GameEnums.eDisasterType.VOLCANO, VOConstants.TUTO_BO_SONAR_INTRO_VOLC },
        { GameEnums.eDisasterType.EARTHQUAKE, VOConstants.TUTO_BO_SONAR_INTRO_QUAKE },
        { GameEnums.eDisasterType.AVALANCHE, VOConstants.TUTO_BO_SONAR_INTRO_AVAL }
    };

    /// <summary>
    /// Three general intros, kept apart from the per-disaster ones in m_SonarIntrosVOs.
    /// </summary>
    public static readonly List<string> m_SonarGeneralIntroVOs = new List<string> { VOConstants.TUTO_BO_SONAR_01, VOConstants.TUTO_BO_SONAR_02, VOConstants.TUTO_BO_SONAR_03 };

    /// <summary>
    /// The OFF_TARGET entry in m_SonarEchoVOs is TUTO_BO_SONAR_10, none of these.
    /// </summary>
    public static readonly List<string> m_SonarEchoOffTargetVOs = new List<string> { VOConstants.TUTO_BO_SONAR_08, VOConstants.TUTO_BO_SONAR_08_VAR1, VOConstants.TUTO_BO_SONAR_08_VAR2 };

    /// <summary>
    /// A list of one, so any pick from it gives the same line.
    /// </summary>
    public static readonly List<string> m_SonarKeepGoingVOs = new List<string> { VOConstants.TUTO_BO_SONAR_04 };
}
