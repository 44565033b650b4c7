/*
 * Holds the player's mission progress: the active mission list, the count of completed normal
 * missions, the last completed disaster, completion tallies for each disaster and hazard, and a
 * boss countdown. All of it is saved as JSON under one key. The constructor takes the
 * configuration's replenish method as a callback, registers IsForcingBoss with the configuration
 * and then loads; when nothing has been saved it asks for missions. Completing a mission updates
 * the tallies, removes the mission from the active list, refills the list and saves. Boss fights
 * are not added to the completed count; they are counted only as the MORBOTS disaster tally, which
 * GetCompletedBosses reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;
using TelraTia.JsonUtilities;

namespace RescueBots.Progression
{
    public class MissionProgression : ISerializable
    {
        private const string SAVE_KEY = "RescueBots_Progression";

        private const string VERSION_KEY = "Version";
        private const int VERSION = 0;

        private const string ACTIVE_MISSIONS = "ActiveMissions";
        private const string COMPLETED_COUNT = "CompletedCount";
        private const string LAST_COMPLETED_DISASTER = "LastCompletedDisaster";
        private const string COMPLETION_BREAKDOWN = "CompletionBreakdown";

        private const string BOSS_COUNTDOWN = "BossCountdown";

        /// <summary>
        /// The callback fills the given list in place. A true result is taken to mean the list
        /// changed, which triggers the user-property update and, in the callers that check it, a
        /// save.
        /// </summary>
        public delegate bool ReplenishMissionsCallback(List<MissionData> activeMissions, GameEnums.eDisasterType lastCompletedDisaster, int completedCount, int completedBosses);

        /// <summary>
        /// Inner key that holds how many missions of a disaster were completed, kept apart from the
        /// hazard-name keys.
        /// </summary>
        private const string DISASTER_COUNTER_KEY = "NONE";

        private List<MissionData> m_ActiveMissions = new List<MissionData>();
        
        private int m_CompletedCount;

        private GameEnums.eDisasterType m_LastCompletedDisaster = GameEnums.eDisasterType.NONE;
        private ReplenishMissionsCallback m_ReplenishMissionsCallback;

        /// <summary>
        /// Shape is disaster name to (hazard name or DISASTER_COUNTER_KEY to count); e.g. one
        /// mission of disaster D whose hazard H was completed twice gives { D: {
        /// DISASTER_COUNTER_KEY: 1, H: 2 } }.
        /// </summary>
        private Dictionary<string, Dictionary<string, int>> m_CompletionCountBreakdown = new Dictionary<string, Dictionary<string, int>>();

        /// <summary>
        /// -1 means no countdown has been drawn yet. IsForcingBoss draws a new one whenever the
        /// value is zero or less.
        /// </summary>
        private int m_BossCountdown = -1;

        public MissionProgression(MissionConfiguration configuration)
        {
            m_ReplenishMissionsCallback = configuration.ReplenishActiveMissions;
            configuration.IsForcingBossCallback += IsForcingBoss;

            // Load may call the replenish callback, so the callback must be assigned before this.
            Load();
        }

        public int CompletedMissionCount
        {
            get { return m_CompletedCount; }
        }

        public int CompletedBossCount
        {
            get { return GetCompletedBosses(); }
        }

        public GameEnums.eDisasterType LastCompletedDisaster
        {
            get { return m_LastCompletedDisaster; }
        }

        /// <summary>
        /// Refills the list on every read and saves only when the callback reports a change. The
        /// read-only wrapper is a view of the live list.
        /// </summary>
        public IList<MissionData> GetActiveMissions()
        {
            // If we need to replenish our available mission list save progress
            if (ReplenishActiveMissions())
            {
                Save();
            }
            return m_ActiveMissions.AsReadOnly();
        }

        public void ClearAndReplenishActiveMissions()
        {
            // Nothing is saved here; the refilled list is stored only at the next Save.
            m_ActiveMissions.Clear();
            ReplenishActiveMissions();
        }

        public bool HasActiveDisaster(GameEnums.eDisasterType disasterType, out MissionData missionData)
        {
            // Only the first active mission with that disaster is returned. The result is null
            // when there is none.
            missionData = m_ActiveMissions.Find(x => x.DisasterType == disasterType);
            return(missionData != null);
        }

        public void OnMissionCompleted(MissionDefinition completedMission)
        {
            RescueBotsUserProperties.OnMissionCompleted(completedMission.MissionData.MissionId);

            // If this is a boss encounter don't update the last completed disaster
            if (!completedMission.IsBossFight)
            {
                m_LastCompletedDisaster   = completedMission.CurrentDisaster;

                // count difference from boss fights and general disaster missions
                m_CompletedCount++;
            }

            // count each completed disaster and hazard
            var disasterTypeString = completedMission.CurrentDisaster.ToString();
            // The disaster's own tally goes up for every mission, boss fights included; this is
            // the only place bosses are counted.
            IncrementCompletion(disasterTypeString, DISASTER_COUNTER_KEY);

            for(int i = 0; i < completedMission.Hazards.Count; i++)
            {
                var hazard = completedMission.Hazards[i];
                if(hazard.HazardType == GameEnums.eHazardType.NONE)
                {
                    continue;
                }

                // Each hazard adds its own CompletionCount instead of 1. NONE hazards are skipped.
                IncrementCompletion(disasterTypeString, hazard.HazardType.ToString(), hazard.CompletionCount);
            }

            // The refill result is ignored because the save below always runs.
            m_ActiveMissions.Remove(completedMission.MissionData);
            ReplenishActiveMissions();

            Save();
        }

        public int GetCompletionCount(string disasterTypeString, string hazardTypeString)
        {
            if (m_CompletionCountBreakdown.ContainsKey(disasterTypeString))
            {
                Dictionary<string, int> hazardDictionary = m_CompletionCountBreakdown [disasterTypeString];
                if (hazardDictionary.ContainsKey(hazardTypeString))
                {
                    return hazardDictionary [hazardTypeString];
                }
            } 
            // Returns 0 when the disaster or the hazard was never recorded.
            return 0;
        }

        /// <summary>
        /// The string may be a disaster or a hazard. E.g. with { D: { DISASTER_COUNTER_KEY: 3, H1:
        /// 2, H2: 4 } }, "D" gives 3, "D" with totalHazardTally gives -3 + 3 + 2 + 4 = 6, and "H1"
        /// is not a top-level key, so it sums H1 across all disasters, giving 2.
        /// </summary>
        public int GetCompletionCount(string typeString, bool totalHazardTally = false)
        {
            int count = 0;

            if (m_CompletionCountBreakdown.ContainsKey(typeString))
            {
                Dictionary<string, int> hazardDictionary = m_CompletionCountBreakdown [typeString];
                if (hazardDictionary.ContainsKey(DISASTER_COUNTER_KEY))
                {
                    count = hazardDictionary [DISASTER_COUNTER_KEY];
                }

                if (totalHazardTally)
                {
                    // The loop below also visits the disaster's own counter, so starting from its
                    // negative cancels that counter out and leaves only the hazard sum.
                    count = -count;
                    foreach (int numCompletedHazard in hazardDictionary.Values)
                    {
                        count += numCompletedHazard;
                    }
                }
            } else
            {
                // We don't have a total tally, but we can still go through the hazards of this disaster type
                foreach (Dictionary<string, int> disasterHazardDictionary in m_CompletionCountBreakdown.Values)
                {
                    if (disasterHazardDictionary.ContainsKey(typeString))
                    {
                        count += disasterHazardDictionary [typeString];
                    }
                }
            }

            return count;
        }

        public void Save()
        {
            var serialization = Serialize();
            SaveManager.Instance.Save(SAVE_KEY, LandanoJson.jsonEncode(serialization, false, false));
        }

        public void Reset()
        {
            // clear everything that we might have had
            m_ActiveMissions.Clear();
            // The countdown goes back to -1, so the next IsForcingBoss call only draws a new value
            // and does not force a boss.
            m_LastCompletedDisaster = GameEnums.eDisasterType.NONE;
            m_CompletedCount = 0;
            m_CompletionCountBreakdown.Clear();
            m_BossCountdown = -1;
            ReplenishActiveMissions();
            Save();
        }

        /// <summary>
        /// Sets the mission count directly and counts the thresholds it strictly exceeds; e.g.
        /// thresholds [5, 10] with 10 missions give one boss. Only the MORBOTS tally is
        /// overwritten; other tallies and the boss countdown are kept.
        /// </summary>
        public void Debug_SetProgression(int completedMissionCount, IList<int> bossThresholds)
        {
            m_ActiveMissions.Clear();
            m_LastCompletedDisaster = GameEnums.eDisasterType.NONE;
            m_CompletedCount = completedMissionCount;

            // count the total number of bosses possibly completed in these missions
            var numBossesPassed = 0;
            for ( var i = 0; i < bossThresholds.Count; i++ )
            {
                if ( completedMissionCount > bossThresholds[i] )
                {
                    numBossesPassed += 1;
                }
            }

            // the total number of boss completions encountered up until these missions
            ForceCompletionCount(GameEnums.eDisasterType.MORBOTS.ToString(), DISASTER_COUNTER_KEY, numBossesPassed);

            ReplenishActiveMissions();
            Save();
        }

        private void Load()
        {
            var savedProgress = SaveManager.Instance.Load(SAVE_KEY, string.Empty);
            // With no saved data the list is filled and saved. Saved text that does not decode to
            // a Hashtable loads nothing and fills nothing here; GetActiveMissions fills the list
            // later.
            if (!string.IsNullOrEmpty(savedProgress))
            {
                Hashtable serialization = LandanoJson.jsonDecode(savedProgress) as Hashtable;
                if(serialization != null)
                {
                    Deserialize(serialization);
                }
            } else
            {
                if (ReplenishActiveMissions())
                {
                    Save();
                }
            }
        }

        /// <summary>
        /// Lowers a positive countdown and returns true when it is at zero, then draws a new value
        /// from the range. E.g. 1 becomes 0, returns true and is redrawn; -1 returns false and is
        /// redrawn. A drawn 0 is not lowered, so the next call returns true.
        /// </summary>
        private bool IsForcingBoss(MinMaxInt countdownRange)
        {
            if (m_BossCountdown > 0)
            {
                m_BossCountdown--;
            }
            var result = m_BossCountdown == 0;

            if (m_BossCountdown <= 0)
            {
                m_BossCountdown = countdownRange.GetRandomValue();
            }

            return result;
        }

        private bool ReplenishActiveMissions()
        {
            // With no callback the list is never refilled, and the result is false.
            if (m_ReplenishMissionsCallback != null &&
                m_ReplenishMissionsCallback(m_ActiveMissions, m_LastCompletedDisaster, m_CompletedCount, GetCompletedBosses()))
            {
                RescueBotsUserProperties.OnMissionListUpdated(m_ActiveMissions);
                return true;
            }
            return false;
        }

        private int GetCompletedBosses()
        {
            // Bosses are read as the MORBOTS disaster tally without the hazard total.
            return GetCompletionCount(GameEnums.eDisasterType.MORBOTS.ToString());
        }

        private void IncrementCompletion(string disasterTypeString, string hazardTypeString, int count = 1)
        {
            var counter = GetInternalCounter(disasterTypeString, hazardTypeString);
            counter[hazardTypeString] += count;
        }

        private void ForceCompletionCount(string disasterTypeString, string hazardTypeString, int count)
        {
            var counter = GetInternalCounter(disasterTypeString, hazardTypeString);
            counter[hazardTypeString] = count;
        }

        /// <summary>
        /// Missing disaster and hazard entries are created with 0, so incrementing or forcing a
        /// counter never fails on a missing key.
        /// </summary>
        private Dictionary<string, int> GetInternalCounter(string disasterTypeString, string hazardTypeString)
        {
            // make sure we have this disaster type in our breakdown
            if(!m_CompletionCountBreakdown.ContainsKey(disasterTypeString))
            {
                m_CompletionCountBreakdown.Add(disasterTypeString, new Dictionary<string, int>());
            }

            var counter = m_CompletionCountBreakdown[disasterTypeString];

            // make sure we have this hazard type for this disaster in our breakdown
            if (!counter.ContainsKey(hazardTypeString))
            {
                counter.Add(hazardTypeString, 0);
            }

            return counter;
        }

        #region ISerializable

        /// <summary>
        /// Stores version 0, each active mission's own serialization, the nested tallies as tables,
        /// the count, the boss countdown and the last disaster as its enum name.
        /// </summary>
        public virtual Hashtable Serialize()
        {
            Hashtable table = new Hashtable();
            table.Add(VERSION_KEY, VERSION);

            ArrayList list = new ArrayList();
            for(int i = 0; i < m_ActiveMissions.Count; i++)
            {
                list.Add(m_ActiveMissions[i].Serialize());
            }
            table.Add(ACTIVE_MISSIONS, list);

            Hashtable hazardsTable = new Hashtable();
            foreach(KeyValuePair<string, Dictionary<string, int>> diasterTypeKeyValuePair in m_CompletionCountBreakdown)
            {
                Hashtable disasterTable = new Hashtable();
                foreach(KeyValuePair<string, int> hazardTypeKeyValuePair in diasterTypeKeyValuePair.Value)
                {
                    disasterTable.Add(hazardTypeKeyValuePair.Key, hazardTypeKeyValuePair.Value);
                }
                hazardsTable.Add(diasterTypeKeyValuePair.Key, disasterTable);
            }
            table.Add(COMPLETION_BREAKDOWN, hazardsTable);
            table.Add(COMPLETED_COUNT, m_CompletedCount);
            table.Add(BOSS_COUNTDOWN, m_BossCountdown);
            table.Add(LAST_COMPLETED_DISASTER, m_LastCompletedDisaster.ToString());
            return table;
        }

        public virtual void Deserialize(Hashtable serialization, int serializedVersion)
        {
            // Active missions
            ArrayList missionsList = null;
            // Active missions and tallies are cleared before they are filled, so only the saved
            // entries remain; missions that ParseMission rejects are dropped.
            m_ActiveMissions.Clear();
            if(serialization.TryGetValue(ACTIVE_MISSIONS, ref missionsList) &&
                missionsList != null)
            {
                MissionData missionData;
                foreach(object serializedMission in missionsList)
                {
                    missionData = MissionData.ParseMission(serializedMission as Hashtable, serializedVersion);
                    if(missionData != null)
                    {
                        m_ActiveMissions.Add(missionData);
                    }
                }
            }

            //Completion breakdown
            Hashtable completionBreakdownTable = null;
            Hashtable hazardTable = null;
            m_CompletionCountBreakdown.Clear();

            if(serialization.TryGetValue(COMPLETION_BREAKDOWN, ref completionBreakdownTable) &&
                completionBreakdownTable != null)
            {
                Dictionary<string, int> subDictionary;
                foreach ( DictionaryEntry disasterCountPair in completionBreakdownTable )
                {
                    hazardTable = disasterCountPair.Value as Hashtable;
                    if (hazardTable != null)
                    {
                        // Go through those hazards...
                        subDictionary = new Dictionary<string, int>();
                        int count;
                        foreach ( DictionaryEntry hazardCountPair in hazardTable )
                        {
                            // Counts are parsed from their text, so any value whose text is an
                            // integer is kept, and the others are dropped without an error.
                            if(int.TryParse(hazardCountPair.Value.ToString(), out count))
                            {
                                subDictionary.Add(hazardCountPair.Key.ToString(), count);
                            }
                        }
                        m_CompletionCountBreakdown.Add(disasterCountPair.Key.ToString(), subDictionary);
                    }
                }
            }

            // Completed missions
            serialization.TryGetValue(COMPLETED_COUNT, ref m_CompletedCount);

            serialization.TryGetValue(BOSS_COUNTDOWN, ref m_BossCountdown);

            // Top priority recommended disaster
            var parsedDisasterType = string.Empty;
            if(serialization.TryGetValue(LAST_COMPLETED_DISASTER, ref parsedDisasterType) &&
                !string.IsNullOrEmpty(parsedDisasterType) && Enum.IsDefined(typeof(GameEnums.eDisasterType), parsedDisasterType))
            {
                // Only a name that the enum defines is parsed; any other value leaves the current
                // last disaster unchanged.
                m_LastCompletedDisaster = (GameEnums.eDisasterType)Enum.Parse(typeof(GameEnums.eDisasterType), parsedDisasterType);
            }
        }

        private void Deserialize(Hashtable serialization)
        {
            // Data saved without a version key is read as version 0.
            var serializedVersion = 0;
            serialization.TryGetValue(VERSION_KEY, ref serializedVersion);
            Deserialize(serialization, serializedVersion);
        }

        #endregion // ISerializable
    }
}
