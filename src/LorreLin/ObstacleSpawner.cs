using System.Collections.Generic;
using UnityEngine;

namespace LorreLin
{
    /// <summary>
    /// Picks which weighted obstacle pattern to spawn next, schedules later spawns on a timer
    /// scaled by the game's global time scale, and keeps the list of groups still on screen.
    /// </summary>
    public class ObstacleSpawner : MonoBehaviour
    {
        private const string CONFIG_KEY_TIME_BETWEEN_SPAWNS = "SmashMinigameTimeBetweenEnemySpawns";
        private const float DEFAULT_SPAWN_TIME = 3.0f;

        [SerializeField]
        private List<ObstacePatternWeight> m_PatternWeights = new List<ObstacePatternWeight>();
        [SerializeField]
        private Transform m_SpawnPoint;
        [SerializeField]
        private Transform m_PatternMoveTarget;
        [SerializeField]
        private Transform m_LeftStartPosition;
        [SerializeField]
        private Transform m_LeftTargetPosition;
        [SerializeField]
        private Transform m_RightStartPosition;
        [SerializeField]
        private Transform m_RightTargetPosition;
        [SerializeField]
        private WarningSystemController m_Warnings;

        /// <summary>
        /// Indices into m_PatternWeights that may currently be picked; rebuilt on every pick from
        /// lane, availability and repeat rules.
        /// </summary>
        private List<int> m_GroupBag = new List<int>();

        private int m_LastGroupIndex = -1;
        /// <summary>
        /// Zero means the last group was a fresh pick; above zero means it was spawned again in a
        /// row and is left out of the next pick.
        /// </summary>
        private int m_LastGroupConsecutiveCount = 0;

        private float m_TimeBetweenSpawns;

        private ScaledTimer m_NextSpawnTimer;

        private bool m_CanSpawn;

        private ZalvimexSmashController m_Controller;

        private Dictionary<int, float> m_WorkingSpawnWeights = new Dictionary<int, float>();

        private List<ObstaclePattern> m_CurrentlySpawnedGroups = new List<ObstaclePattern>();
        public List<ObstaclePattern> CurrentlySpawnedGroups
        {
            get
            {
                return m_CurrentlySpawnedGroups;
            }
        }

        public Transform PatternMoveTarget
        {
            get
            {
                return m_PatternMoveTarget;
            }
        }

        /// <summary>
        /// The spawn timer and the warning fades only advance while unpaused and spawning, so they
        /// stop when the game completes.
        /// </summary>
        private void Update()
        {
            if (!PauseManager.Instance.IsPaused)
            {
                if (m_CanSpawn)
                {
                    // update timers for time between spawns and fade warnings
                    if (m_NextSpawnTimer != null)
                    {
                        m_NextSpawnTimer.TimeScale = m_Controller.GlobalTimeScale;
                        m_NextSpawnTimer.Update();
                    }

                    m_Warnings.OnUpdate(m_Controller.GlobalTimeScale);
                }
            }
        }

        /// <summary>
        /// Must run before StartSpawning: it fills the bag, reads the spawn interval and weights,
        /// and caches the controller that GetGroupIndex reads the lane from.
        /// </summary>
        public void Initialize()
        {
            //form the bag of random groups
            for (int i = 0; i < m_PatternWeights.Count; i++)
            {
                m_GroupBag.Add(i);
            }

            //load config values
            LoadConfigValues();
            m_Controller = ZalvimexSmashController.CastedInstance;

            //warnings controller init
            m_Warnings.Initialize();
        }

        public void StartSpawning()
        {
            m_CanSpawn = true;

            //spawn the first group and start the timer
            SpawnNewGroup();
        }

        /// <summary>
        /// Stops further timer-driven spawns and deactivates the obstacles of every group still
        /// listed; the list itself is left as it is.
        /// </summary>
        public void OnGameComplete()
        {
            m_CanSpawn = false;

            for(int i = 0; i < m_CurrentlySpawnedGroups.Count; i++)
            {
                if(m_CurrentlySpawnedGroups[i] != null)
                {
                    DisposeObstaclePattern(m_CurrentlySpawnedGroups[i]);
                }
            }

            m_Warnings.gameObject.SetActive(false);
        }

        public void DisposeObstaclePattern(ObstaclePattern pattern)
        {
            //hide all the obstacles that are currently active in the given pattern
            pattern.DeactivateAllObstacles();
        }

        /// <summary>
        /// Called once from StartSpawning and then by the spawn timer's done callback, so each
        /// spawn schedules the next one.
        /// </summary>
        private void SpawnNewGroup()
        {
            int groupIndex = GetGroupIndex();
            if (m_LastGroupIndex == groupIndex)
            {
                //count consecutives (we'll decrease our chances to spawn this group)
                m_LastGroupConsecutiveCount++;
            }
            else
            {
                //reset consecutives counter and push back the group to the bag (but not if it is currently in the bag)
                m_LastGroupConsecutiveCount = 0;
                // On the first spawn m_LastGroupIndex is -1, so -1 is added to the bag; it never
                // matches a pattern index in the weight loop, so it is never picked.
                if (!m_GroupBag.Contains(m_LastGroupIndex))
                {
                    m_GroupBag.Add(m_LastGroupIndex);
                }
            }
            m_LastGroupIndex = groupIndex;

            //spawn new group
            ObstaclePattern group = m_PatternWeights[groupIndex].AvailablePattern;
            // A null pattern still restarts the timer below, so spawning carries on with the next
            // pick.
            if (group == null)
            {
                Debug.Log("Somthing went wrong", this);
            }
            else
            {
                //init
                group.Initialize(m_PatternMoveTarget.position, m_LeftStartPosition.position.x, m_LeftTargetPosition.position.x, m_RightStartPosition.position.x, m_RightTargetPosition.position.x, ZalvimexSmashController.CastedInstance);

                //spawn
                group.Spawn(m_SpawnPoint);

                //warnings
                group.IsWarningOn = true;
                // Adds one to each lane count that has a front-line obstacle; CheckForPatternKill
                // subtracts the same amounts once the group passes the character.
                m_Warnings.UpdateWarnings(
                    group.HasLeftLaneFrontLineObstacle ? 1 : 0, 
                    group.HasCenterLaneFrontLineObstacle ? 1 : 0, 
                    group.HasRightLaneFrontLineObstacle ? 1 : 0);

                //update list
                m_CurrentlySpawnedGroups.Add(group);
            }

            //prepare next spawn timer
            if (m_NextSpawnTimer == null)
            {
                // The timer is built once and reused; later spawns only restart it, so a changed
                // m_TimeBetweenSpawns has no effect after the first spawn.
                m_NextSpawnTimer = new ScaledTimer(m_TimeBetweenSpawns);
                m_NextSpawnTimer.m_OnDone = SpawnNewGroup;
                m_NextSpawnTimer.Start();
            }
            else
            {
                m_NextSpawnTimer.Restart();
            }
        }

        /// <summary>
        /// Returns a weighted random index among the bag entries. It falls back to 0 when nothing
        /// is pickable, for example when every pattern is filtered out and maxWeight stays 0.
        /// </summary>
        private int GetGroupIndex()
        {
            //remove the indices that not available because of the lane. also remove indices that do not have available obstacles
            for (int i = 0; i < m_PatternWeights.Count; i++)
            {
                // Patterns with no free instance leave the bag; ones that have one come back, so
                // the bag is rebuilt from scratch each call before the lane filter runs.
                if (m_PatternWeights[i].AvailablePattern == null)
                {
                    m_GroupBag.Remove(i);
                    continue;
                }
                else if(!m_GroupBag.Contains(i))
                {
                    m_GroupBag.Add(i);
                }

                // Only patterns with an obstacle in the player's current lane stay pickable, so
                // each group forces a dodge.
                switch (m_Controller.ZalvimexLane)
                {
                    case ZalvimexSmashController.eLane.LEFT_LANE:
                        {
                            if (!m_PatternWeights[i].AvailablePattern.LeftLaneObstacle)
                            {
                                m_GroupBag.Remove(i);
                            }
                        }
                        break;
                    case ZalvimexSmashController.eLane.CENTRE_LANE:
                        {
                            if (!m_PatternWeights[i].AvailablePattern.CenterLaneObstacle)
                            {
                                m_GroupBag.Remove(i);
                            }
                        }
                        break;
                    case ZalvimexSmashController.eLane.RIGHT_LANE:
                        {
                            if (!m_PatternWeights[i].AvailablePattern.RightLaneObstacle)
                            {
                                m_GroupBag.Remove(i);
                            }
                        }
                        break;
                }
            }

            //remove the last spawned group from the bag if we have consecutive spawns of it (to decrease its probablity)
            if (m_LastGroupConsecutiveCount > 0)
            {
                // A group spawned twice in a row is skipped for one pick. Once another group is
                // picked, the count resets and it is added back.
                m_GroupBag.Remove(m_LastGroupIndex);
            }

            //calc max weight for currently available groups
            m_WorkingSpawnWeights = new Dictionary<int, float>();
            float maxWeight = 0;
            // Builds cumulative lower bounds. Example: weights 2, 3, 5 for bag indices 0, 1, 2
            // give bounds 0, 2, 5 and a total of 10.
            for (int i = 0; i < m_PatternWeights.Count; i++)
            {
                if (m_GroupBag.Contains(i))
                {
                    //the index will always hold the current max weight
                    m_WorkingSpawnWeights[i] = maxWeight;

                    //increment max weight
                    maxWeight += m_PatternWeights[i].m_Weight;
                }
            }

            //get the random value of the max weight
            var randomWeight = Random.Range(0, maxWeight);

            //do the revers loop through the dictionary to pick the last group index that is greater or equal to our random value
            for (int i = m_PatternWeights.Count - 1; i > -1 ; i--)
            {
                if (m_WorkingSpawnWeights.ContainsKey(i))
                {
                    // A roll exactly equal to the total fails every check and ends at the fallback
                    // 0.
                    if (randomWeight < maxWeight && randomWeight >= m_WorkingSpawnWeights[i])
                    {
                        return i;
                    }
                    maxWeight -= m_PatternWeights[i].m_Weight;
                }
            }

            return 0;
        }

        private void LoadConfigValues()
        {
            // Missing config falls back to a 3-second spawn interval.
            m_TimeBetweenSpawns = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_TIME_BETWEEN_SPAWNS, DEFAULT_SPAWN_TIME);

            for (int i = 0; i < m_PatternWeights.Count; i++)
            {
                m_PatternWeights[i].LoadWeight();
            }
        }
    }
}
