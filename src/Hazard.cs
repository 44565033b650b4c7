using TelraTia.Extensions;

/// <summary>
/// One mini-game of a mission: the hazard and the bot that answers it, with its completion.
/// </summary>
public class Hazard
{
    private GameEnums.eHazardType m_HazardType;
    private GameEnums.eBotType m_BotType;
    private bool m_IsStarted;
    private int m_CompletionCount;

    public Hazard(GameEnums.eHazardType hazardType, GameEnums.eDisasterType disasterType)
    {
        m_HazardType = hazardType;
        GameEnums.sOwner? owner = GameEnums.GetHazardOwner(hazardType.ToString());
        if (owner != null)
        {
            m_BotType = owner.Value.Type;
        }
    }

    public GameEnums.eHazardType HazardType { get { return m_HazardType; } }

    /// <summary>
    /// Asset-name form of the hazard type, as telemetry and assets name it.
    /// </summary>
    public string HazardTypeName { get { return m_HazardType.ToString().EnumToAssetName(); } }

    public GameEnums.eBotType BotType { get { return m_BotType; } }

    public bool IsCompleted { get { return m_CompletionCount > 0; } }

    /// <summary>
    /// Times the hazard was completed in this mission; progression adds it to the hazard's tally.
    /// </summary>
    public int CompletionCount { get { return m_CompletionCount; } }

    /// <summary>
    /// Set once the hazard map has shown the completion to the player.
    /// </summary>
    public bool IsCompletionShown { get; set; }

    public void StartHazard()
    {
        m_IsStarted = true;
    }

    /// <summary>
    /// Counts only a hazard that was started.
    /// </summary>
    public void CompleteHazard()
    {
        if (m_IsStarted)
        {
            m_CompletionCount++;
        }
    }

    public void EndHazard()
    {
        m_IsStarted = false;
    }
}
