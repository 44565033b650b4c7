/*
 * Keeps one reusable current-mission object next to a saved mission progression, and answers
 * progress queries with counts adjusted for the payoff phase. Initialize fetches the
 * configuration, builds the progression from it, subscribes to configuration updates and creates
 * the current mission; the other members read these fields, so Initialize has to run first. A
 * mission goes through SetCurrentMission, OnCharactersSelected and OnMissionCompleted, then
 * OnMissionPayoffCompleted or ValidateMissionPayoff, while CancelMission ends and cleans a mission
 * that was never completed. OnMissionCompleted records progress at once, so during the payoff the
 * saved counts already include the mission being shown.
 */
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Configurations;
using RescueBots.Progression;
using RescueBots.Utilities;

public class MissionManager : Singleton<MissionManager>
{
    // First # is the disaster name, second is the hazard type
    private const string MISSION_INFO_FORMAT = "{0}_{1}";

    // Matching dynamic configuration for missions
    private MissionConfiguration m_MissionConfiguration;

    // Controls mission data
    private MissionProgression m_MissionProgression;

    // Currently active mission
    private MissionDefinition m_CurrentMission;

    /// <summary>
    /// The progression has already counted the mission being paid off, so one is taken away to
    /// report the count from before it; e.g. the progression holds 5 and a normal mission is in
    /// payoff, so this returns 4. Boss fights do not raise the progression's mission count, so
    /// nothing is taken away for them.
    /// </summary>
    public int CompletedMissionCount
    {
        get
        {
            int result = m_MissionProgression.CompletedMissionCount;
            if ( IsInPayoff && !m_CurrentMission.IsBossFight )
            {
                result -= 1;
            }
            return result;
        }
    }

    /// <summary>
    /// Boss completions are tallied in the progression under the MORBOTS disaster, so during a boss
    /// payoff this takes one away in the same way CompletedMissionCount does for normal missions.
    /// </summary>
    public int CompletedBossCount
    {
        get
        {
            int result = m_MissionProgression.CompletedBossCount;
            if ( IsInPayoff && m_CurrentMission.IsBossFight )
            {
                result -= 1;
            }
            return result;
        }
    }

    public bool IsInPayoff
    {
        // True once OnMissionCompleted has marked the still-active current mission as completed.
        get { return m_CurrentMission.IsActive && m_CurrentMission.IsCompleted; }
    }

    public bool IsInFTUX
    {
        // Reads the raw progression count, so one completed mission still counts here while its
        // payoff is shown; e.g. count 1 with IsInPayoff true gives true, and count 1 without a
        // payoff gives false.
        get { return m_MissionProgression.CompletedMissionCount == 0 || ( m_MissionProgression.CompletedMissionCount == 1 && IsInPayoff ); }
    }

    public MissionDefinition CurrentMission
    {
        get { return m_CurrentMission; }
    }

    public GameEnums.eDisasterType CurrentDisaster
    {
        get { return m_CurrentMission.CurrentDisaster; }
    }

    public string CurrentDisasterName
    {
        get { return m_CurrentMission.CurrentDisasterString; }
    }

    public string CurrentMissionInfo
    {
        // Joins the current disaster and hazard enum values with an underscore.
        get { return string.Format(MISSION_INFO_FORMAT, m_CurrentMission.CurrentDisaster, m_CurrentMission.CurrentHazardType); }
    }

    public GameEnums.eDisasterType LastCompletedDisaster
    {
        get { return m_MissionProgression.LastCompletedDisaster; }
    }

    public int TotalMissions
    {
        get { return m_MissionConfiguration.TotalMissions; }
    }

    public IList<int> BossThresholds
    {
        get { return m_MissionConfiguration.BossThresholds; }
    }

    public IList<MissionData> GetActiveMissions()
    {
        return m_MissionProgression.GetActiveMissions();
    }

    /// <summary>
    /// With totalHazardTally the result is the sum of this disaster's hazard tallies, without its
    /// own mission tally.
    /// </summary>
    public int GetCompletionCount(GameEnums.eDisasterType disasterType, bool totalHazardTally = false)
    {
        return m_MissionProgression.GetCompletionCount(disasterType.ToString(), totalHazardTally);
    }

    public int GetCompletionCount(GameEnums.eHazardType hazardType)
    {
        // A hazard name is not a top-level key in the breakdown, so the progression sums that
        // hazard over every disaster.
        return m_MissionProgression.GetCompletionCount(hazardType.ToString());
    }

    public int GetCompletionCount(GameEnums.eDisasterType disasterType, GameEnums.eHazardType hazardType)
    {
        return m_MissionProgression.GetCompletionCount(disasterType.ToString(), hazardType.ToString());
    }

    public bool HasActiveBoss()
    {
        // Boss encounters are active missions whose disaster is MORBOTS.
        return HasActiveDisaster(GameEnums.eDisasterType.MORBOTS);
    }

    public bool HasActiveBoss(out MissionData missionData)
    {
        return HasActiveDisaster(GameEnums.eDisasterType.MORBOTS, out missionData);
    }

    public bool HasReachedFinalBoss()
    {
        // Uses the last boss threshold, or 1 when the configuration has none; e.g. thresholds [5,
        // 10, 20] need 20 completed normal missions. It compares the raw progression count, which
        // is not adjusted for the payoff.
        int missionCount = 1;
        if ( m_MissionConfiguration.BossThresholds.Count > 0 )
        {
            missionCount = m_MissionConfiguration.BossThresholds[ m_MissionConfiguration.BossThresholds.Count - 1 ];
        }
        return m_MissionProgression.CompletedMissionCount >= missionCount;
    }

    public bool HasActiveDisaster(GameEnums.eDisasterType disasterType)
    {
        MissionData data;
        return m_MissionProgression.HasActiveDisaster(disasterType, out data);
    }

    public bool HasActiveDisaster(GameEnums.eDisasterType disasterType, out MissionData missionData)
    {
        return m_MissionProgression.HasActiveDisaster(disasterType, out missionData);
    }

    public bool HasAccessibleMission()
    {
        IList<MissionData> activeMissions = m_MissionProgression.GetActiveMissions();
        // Returns true as soon as any active mission can be played with the bots available.
        for ( int i = 0; i < activeMissions.Count; ++i )
        {
            // A mission is playable when it needs no more bots than are available at the moment.
            if ( activeMissions[i].CharacterRequirementCount <= StoreUtilities.GetNumberOfBotsAvailable() )
            {
                return true;
            }
        }
        return false;
    }

    public void SetCurrentMission(MissionData missionData)
    {
        m_CurrentMission.StartMission(missionData);
    }

    public void OnCharactersSelected(List<GameEnums.eBotType> selectedBots)
    {
        m_CurrentMission.InitializeMissionSequence(selectedBots);
    }

    public void OnMissionCompleted()
    {
        if ( m_CurrentMission.IsActive )
        {
            // The mission is marked completed before the progression records it. The progression
            // then reads its boss flag, disaster, hazards and data.
            m_CurrentMission.CompleteMission();
            m_MissionProgression.OnMissionCompleted(m_CurrentMission);
        }
    }

    /// <summary>
    /// Returns true while a completed mission is waiting for its payoff. An active mission that was
    /// never completed is ended and cleaned and gives false. The out flag is set to false first so
    /// that every path assigns it.
    /// </summary>
    public bool ValidateMissionPayoff(out bool didCompleteBossFight)
    {
        didCompleteBossFight = false;
        if ( m_CurrentMission.IsActive )
        {
            if ( m_CurrentMission.IsCompleted )
            {
                didCompleteBossFight = m_CurrentMission.IsBossFight;

                // this is rare. should this be the case that the current mission is still the normal progression, process the next normal mission
                // before the conclusion sequence since we skip the normal progression payoff that would occur if completed through the normal flow
                if ( !m_MissionConfiguration.IsInNormalProgression(m_MissionProgression.CompletedBossCount) )
                {
                    OnMissionPayoffCompleted();
                }

                return true;
            }
            else
            {
                // player quit before completion/payoff so end and clean the mission
                m_CurrentMission.OnMissionEnded();
                m_CurrentMission.Clean();
            }
        }
        return false;
    }

    public void OnMissionPayoffCompleted()
    {
        // Unlike the cancel paths, this only cleans and does not call OnMissionEnded.
        if ( m_CurrentMission.IsActive )
        {
            m_CurrentMission.Clean();
        }
    }

    public void CancelMission()
    {
        if ( m_CurrentMission.IsActive )
        {
            // player quit before completion/payoff so end and clean the mission
            m_CurrentMission.OnMissionEnded();
            m_CurrentMission.Clean();
        }
    }

    public void Reset()
    {
        // Only the saved progression is reset; the current mission object is left as it is.
        m_MissionProgression.Reset();
    }

    public void Debug_SetProgression(int completedMissionCount)
    {
        m_MissionProgression.Debug_SetProgression(completedMissionCount, m_MissionConfiguration.BossThresholds);
    }

    protected override void Initialize()
    {
        base.Initialize();

        m_MissionConfiguration = MissionConfiguration.Fetch();
        // The progression constructor loads saved data and registers with the configuration, so
        // the configuration must be fetched first.
        m_MissionProgression = new MissionProgression(m_MissionConfiguration);

        m_MissionConfiguration.Updated += OnMissionConfigurationUpdated;

        // One instance is created here and used again for every mission through StartMission and
        // Clean.
        m_CurrentMission = ScriptableObject.CreateInstance<MissionDefinition>();
    }

    private void OnMissionConfigurationUpdated(DynamicConfiguration config)
    {
        // Active missions are rebuilt only while in normal progression. The rebuilt list is not
        // saved here.
        if ( m_MissionConfiguration.IsInNormalProgression(m_MissionProgression.CompletedBossCount) )
        {
            m_MissionProgression.ClearAndReplenishActiveMissions();
        }
    }
}
