using System;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Configurations;
using TelraTia.Extensions;
using TelraTia.JsonUtilities;
using UnityEngine;

namespace RescueBots.Progression
{
    /// <summary>
    /// Mission setup from Configs/Missions: the length of the progression, the boss thresholds, the
    /// scripted missions and bosses. Fills the active mission list that MissionProgression keeps.
    /// </summary>
    public class MissionConfiguration : SwrveDynamicConfiguration
    {
        private const string CONFIG_FILENAME = "Missions";
        private const int SERIALIZED_VERSION = 0;

        private static class Keys
        {
            public const string TOTAL_MISSIONS = "TotalMissions";
            public const string BOSS_THRESHOLDS = "BossThresholds";

            /// <summary>
            /// Normal missions kept active, indexed by completed mission count; the last entry holds
            /// after that.
            /// </summary>
            public const string ACTIVE_MISSION_COUNTS = "ActiveMissionCounts";
            public const string MIN_REQUIREMENTS = "MinRequirements";
            public const string MAX_REQUIREMENTS = "MaxRequirements";

            /// <summary>
            /// After the last boss, a boss comes back after a number of new missions drawn from
            /// this range.
            /// </summary>
            public const string MIN_BOSS_COUNTDOWN = "MinBossCountdown";
            public const string MAX_BOSS_COUNTDOWN = "MaxBossCountdown";

            /// <summary>
            /// Scripted missions in the order they are handed out; random ones follow.
            /// </summary>
            public const string MISSIONS = "Missions";

            /// <summary>
            /// One boss per threshold; the last one also serves after the progression.
            /// </summary>
            public const string BOSSES = "Bosses";
        }

        private static class Defaults
        {
            public const int TOTAL_MISSIONS = 1;
            public static readonly ArrayList BOSS_THRESHOLDS = new ArrayList();
            public static readonly ArrayList ACTIVE_MISSION_COUNTS = new ArrayList() { 1 };
            public const int MIN_REQUIREMENTS = 1;
            public const int MAX_REQUIREMENTS = 1;
            public const int MIN_BOSS_COUNTDOWN = 3;
            public const int MAX_BOSS_COUNTDOWN = 3;
            public static readonly ArrayList MISSIONS = new ArrayList();
            public static readonly ArrayList BOSSES = new ArrayList();
        }

        private int m_TotalMissions = Defaults.TOTAL_MISSIONS;
        private List<int> m_BossThresholds = new List<int>();
        private List<int> m_ActiveMissionCounts = new List<int>();
        private MinMaxInt m_RequirementCount = new MinMaxInt(Defaults.MIN_REQUIREMENTS, Defaults.MAX_REQUIREMENTS);
        private MinMaxInt m_BossCountdown = new MinMaxInt(Defaults.MIN_BOSS_COUNTDOWN, Defaults.MAX_BOSS_COUNTDOWN);
        private ArrayList m_Missions = Defaults.MISSIONS;
        private ArrayList m_Bosses = Defaults.BOSSES;

        protected override string Key
        {
            get { return CONFIG_FILENAME; }
        }

        public int TotalMissions
        {
            get { return m_TotalMissions; }
        }

        /// <summary>
        /// Completed mission counts at which each boss comes, in ascending order.
        /// </summary>
        public IList<int> BossThresholds
        {
            get { return m_BossThresholds.AsReadOnly(); }
        }

        /// <summary>
        /// Asked once for each mission made after the progression; true makes it a boss.
        /// </summary>
        public Func<MinMaxInt, bool> IsForcingBossCallback { get; set; }

        public static MissionConfiguration Fetch()
        {
            MissionConfiguration configuration = DynamicConfiguration.Create<MissionConfiguration>();
            configuration.Load();
            return configuration;
        }

        /// <summary>
        /// The progression is normal until every boss has been beaten.
        /// </summary>
        public bool IsInNormalProgression(int completedBossCount)
        {
            return completedBossCount < m_BossThresholds.Count;
        }

        /// <summary>
        /// Adds the missions that are due: the next boss once its threshold is reached, otherwise
        /// normal missions up to the active count. True when the list changed.
        /// </summary>
        public bool ReplenishActiveMissions(List<MissionData> activeMissions, GameEnums.eDisasterType lastCompletedDisaster, int completedCount, int completedBosses)
        {
            int initialCount = activeMissions.Count;
            int missionCounter = completedCount + completedBosses + activeMissions.Count + 1;
            int upsellCounter = 0;
            bool isInNormalProgression = IsInNormalProgression(completedBosses);

            if (isInNormalProgression && completedCount >= m_BossThresholds[completedBosses])
            {
                // No normal mission is handed out while a boss is due.
                if (activeMissions.Exists(x => x.IsBossFight))
                {
                    return false;
                }
                MissionData boss = CreateBoss(completedBosses);
                if (boss != null)
                {
                    boss.SetMissionId(ref missionCounter, ref upsellCounter);
                    activeMissions.Add(boss);
                    return true;
                }
            }

            int activeCount = GetActiveMissionCount(completedCount);
            while (activeMissions.FindAll(x => !x.IsBossFight).Count < activeCount)
            {
                MissionData mission = null;
                if (isInNormalProgression)
                {
                    int scriptedIndex = completedCount + activeMissions.FindAll(x => !x.IsBossFight).Count;
                    if (scriptedIndex < m_Missions.Count)
                    {
                        mission = ParseMission(m_Missions[scriptedIndex]);
                    }
                }
                else if (!activeMissions.Exists(x => x.IsBossFight) && IsForcingBossCallback != null && IsForcingBossCallback(m_BossCountdown))
                {
                    mission = CreateBoss(m_Bosses.Count - 1);
                }

                if (mission == null)
                {
                    mission = CreateRandomMission(activeMissions, lastCompletedDisaster);
                    if (mission == null)
                    {
                        break;
                    }
                }

                if (isInNormalProgression)
                {
                    mission.SetMissionId(ref missionCounter, ref upsellCounter);
                }
                else
                {
                    mission.SetPostProgressionId(missionCounter++);
                }
                activeMissions.Add(mission);

                if (mission.IsBossFight)
                {
                    break;
                }
            }

            return activeMissions.Count != initialCount;
        }

        protected override void LoadFromJsonFile(JSONFile jsonFile)
        {
            if (jsonFile != null)
            {
                Hashtable values = jsonFile.Values;
                if (values != null)
                {
                    m_TotalMissions = values.GetValue(Keys.TOTAL_MISSIONS, Defaults.TOTAL_MISSIONS);
                    m_BossThresholds = ToIntList(values.GetValue(Keys.BOSS_THRESHOLDS, Defaults.BOSS_THRESHOLDS));
                    m_BossThresholds.Sort();
                    m_ActiveMissionCounts = ToIntList(values.GetValue(Keys.ACTIVE_MISSION_COUNTS, Defaults.ACTIVE_MISSION_COUNTS));
                    m_RequirementCount = new MinMaxInt(values.GetValue(Keys.MIN_REQUIREMENTS, Defaults.MIN_REQUIREMENTS), values.GetValue(Keys.MAX_REQUIREMENTS, Defaults.MAX_REQUIREMENTS));
                    m_BossCountdown = new MinMaxInt(values.GetValue(Keys.MIN_BOSS_COUNTDOWN, Defaults.MIN_BOSS_COUNTDOWN), values.GetValue(Keys.MAX_BOSS_COUNTDOWN, Defaults.MAX_BOSS_COUNTDOWN));
                    m_Missions = values.GetValue(Keys.MISSIONS, Defaults.MISSIONS);
                    m_Bosses = values.GetValue(Keys.BOSSES, Defaults.BOSSES);
                }
            }
        }

        private int GetActiveMissionCount(int completedCount)
        {
            if (m_ActiveMissionCounts.Count == 0)
            {
                return 1;
            }
            return m_ActiveMissionCounts[Mathf.Min(completedCount, m_ActiveMissionCounts.Count - 1)];
        }

        /// <summary>
        /// Null when no valid boss is configured.
        /// </summary>
        private MissionData CreateBoss(int bossIndex)
        {
            if (m_Bosses.Count == 0)
            {
                return null;
            }
            return ParseMission(m_Bosses[Mathf.Clamp(bossIndex, 0, m_Bosses.Count - 1)]);
        }

        /// <summary>
        /// Null, with an error, for an entry that is not an object or names no known disaster.
        /// </summary>
        private static MissionData ParseMission(object entry)
        {
            Hashtable serialization = entry as Hashtable;
            MissionData mission = serialization != null ? new MissionData(serialization, SERIALIZED_VERSION) : null;
            if (mission == null || mission.DisasterType == GameEnums.eDisasterType.NONE)
            {
                Debug.LogError("MissionConfiguration: invalid mission " + LandanoJson.jsonEncode(entry));
                return null;
            }
            return mission;
        }

        /// <summary>
        /// A disaster that is neither active nor the last one completed, when there is one, with
        /// random forms to fill. Null when every disaster is active.
        /// </summary>
        private MissionData CreateRandomMission(List<MissionData> activeMissions, GameEnums.eDisasterType lastCompletedDisaster)
        {
            List<GameEnums.eDisasterType> candidates = new List<GameEnums.eDisasterType>();
            List<GameEnums.eDisasterType> fallbacks = new List<GameEnums.eDisasterType>();
            foreach (GameEnums.eDisasterType disasterType in Enum.GetValues(typeof(GameEnums.eDisasterType)))
            {
                if (disasterType == GameEnums.eDisasterType.NONE || disasterType == GameEnums.eDisasterType.MORBOTS
                    || activeMissions.Exists(x => x.DisasterType == disasterType))
                {
                    continue;
                }
                fallbacks.Add(disasterType);
                if (disasterType != lastCompletedDisaster)
                {
                    candidates.Add(disasterType);
                }
            }
            if (candidates.Count == 0)
            {
                candidates = fallbacks;
            }
            if (candidates.Count == 0)
            {
                return null;
            }

            GameEnums.eDisasterType chosen = candidates[UnityEngine.Random.Range(0, candidates.Count)];
            return new MissionData(chosen, UnityEngine.Random.Range(m_RequirementCount.Min, m_RequirementCount.Max + 1));
        }

        private static List<int> ToIntList(ArrayList values)
        {
            List<int> result = new List<int>();
            if (values != null)
            {
                foreach (object value in values)
                {
                    result.Add(Convert.ToInt32(value));
                }
            }
            return result;
        }
    }
}
