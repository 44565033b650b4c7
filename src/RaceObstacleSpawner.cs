/*
 * Spawns RaceObstacle prefabs into lanes, either on a timer or on manual request, and scores each
 * one as dodged or hit once the car passes it. Timer expiry and ManualSpawnObstacle only add to a
 * pending count, which LateUpdate turns into obstacles; Update advances the timer and checks which
 * obstacles the car has passed. Each pass restarts the timer with a spawn time that shrinks after
 * dodges. Obstacles report completion through a delegate, and their deletion is queued and carried
 * out at the end of LateUpdate. PreLoadAllObstacles must run before spawning, because instances
 * come only from the preloaded dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaceObstacleSpawner : MonoBehaviour
{
    public delegate void OnRaceObstacleDestroyedDelegate(bool isDodged); public OnRaceObstacleDestroyedDelegate m_OnRaceObstacleDestroyedDelegate;
    public delegate void OnRaceObstacleDodged(); public OnRaceObstacleDodged m_OnRaceObstacleDodged;
    public delegate void OnRaceObstacleHit(); public OnRaceObstacleHit m_OnRaceObstacleHit;

    protected const string PREFABS_PREFIX = "Prefabs/ChaseRaceMiniGame/";

    [SerializeField]
    protected CarContext m_Car;
    /// <summary>
    /// Target number of dodges; it drives IsOver and the completion ratio passed to each obstacle's
    /// Init.
    /// </summary>
    protected int m_NumberOfObjectsToDodge = 5;

    protected List<Lane> m_Lanes = new List<Lane>();

    /// <summary>
    /// Created with a zero duration; ResetTimer starts it with m_SpawnTime.
    /// </summary>
    protected Timer m_SpawnTimer = new Timer(0);
    [SerializeField]
    protected float m_SpawnTime = 5;
    /// <summary>
    /// Subtracted from m_SpawnTime after each dodge and floored at m_MinSpawnTime: with the
    /// defaults, 5, 4, 3, 2, 1, 1.
    /// </summary>
    [SerializeField]
    protected float m_AfterDodgeSpawnReduction = 1;
    [SerializeField]
    protected float m_MinSpawnTime = 1;

    protected const float MIN_TIME_TO_SPAWN = 2.0f;
    protected const float MAX_TIME_TO_SPAWN = 5.0f;

    /// <summary>
    /// Percentage threshold used in DoRaceObstacleSpawning to choose between the player's lane and
    /// a random lane.
    /// </summary>
    protected const int ODDS_OF_SPAWNING_IN_PLAYER_LANE = 80;

    [SerializeField]
    private List<string> m_PrefabsName = new List<string>();

    protected List<RaceObstacle> m_RaceObstacles = new List<RaceObstacle>();
    /// <summary>
    /// Obstacles that reported completion, destroyed together at the end of LateUpdate.
    /// </summary>
    protected List<RaceObstacle> m_PostponedForDeletion = new List<RaceObstacle>();

    /// <summary>
    /// When true the timer is never started, so obstacles appear only through ManualSpawnObstacle.
    /// </summary>
    [SerializeField]
    protected bool m_DoManualSpawnCalls;    

    private int m_NumberOfObjectsHit = 0;
    private int m_CurrentObjCount = 0;
    /// <summary>
    /// Pending spawn requests from the timer or manual calls, consumed in LateUpdate.
    /// </summary>
    private int m_NumberOfObjectsToSpawn = 0;
    private int m_NumberOfSpawnedObjects = 0;


    /// <summary>
    /// Stored so obstacles spawned later receive the current bullet time multiplier.
    /// </summary>
    protected float m_BulletTimeMultiplier = 1.0f;

    /// <summary>
    /// Queues filled by ManualSpawnObstacle and consumed from the front, pairing each lane with the
    /// next queued name when there is one.
    /// </summary>
    protected List<Lane> m_AdditionLanes = new List<Lane>();
    protected List<string> m_AdditionNames = new List<string>();

    protected Dictionary<string, RaceObstacle> m_PrefabsDictionnary = new Dictionary<string, RaceObstacle>();

    private string m_LastObstacle = string.Empty;
    /// <summary>
    /// -1 means the starting voice line index has not been chosen yet.
    /// </summary>
    private int m_LastIndexSpawnObjectVOPlayed = -1;

    public List<Lane> Lanes
    {
        get { return m_Lanes; }
        set { m_Lanes = value; }
    }

    /// <summary>
    /// Only dodges count toward completion; hits do not.
    /// </summary>
    public bool IsOver
    {
        get { return m_CurrentObjCount >= m_NumberOfObjectsToDodge; }
    }

    public float SpawnTime
    {
        get { return m_SpawnTime; }
    }

    public int NumbersOfObjectsToDodge
    {
        get { return m_NumberOfObjectsToDodge; }
        set { m_NumberOfObjectsToDodge = value; }
    }

    public int NumberOfObjectsDodged
    {
        get { return m_CurrentObjCount; }
    }

    public int NumbersOfObjectsHit
    {
        get { return m_NumberOfObjectsHit; }
    }

    /// <summary>
    /// True while any obstacle has not yet been scored by CheckObstaclesStatus.
    /// </summary>
    public bool HasRemainingObstacles
    {
        get 
        { 
            foreach(RaceObstacle raceObstacle in m_RaceObstacles)
            {
                if (raceObstacle.DoPositionCheck)
                {
                    return true;
                }
            }

            return false; 
        }
    }

    protected virtual void Awake()
    {
        m_SpawnTimer.IsHandlingPauseManager = true;
        m_SpawnTimer.m_OnDone = OnSpawnTimerDone;
    }

    /// <summary>
    /// The timer can add a pending spawn here, and the spawn is carried out in LateUpdate of the
    /// same frame.
    /// </summary>
    protected virtual void Update()
    {
        if (m_SpawnTimer != null)
        {
            m_SpawnTimer.Update();
        }

        CheckObstaclesStatus();
    }

    protected virtual void LateUpdate()
    {
        // Once enough dodges are reached, pending requests are neither spawned nor cleared.
        if (NumberOfObjectsDodged < m_NumberOfObjectsToDodge)
        {
            while (m_NumberOfObjectsToSpawn > 0)
            {
                DoRaceObstacleSpawning();
                m_NumberOfObjectsToSpawn--;
            }

            m_NumberOfObjectsToSpawn = 0;
        }

        // Runs after spawning, so an obstacle is removed from m_RaceObstacles and destroyed
        // outside the call that reported it done.
        foreach (RaceObstacle obstacle in m_PostponedForDeletion)
        {
            DoRaceObstacleDeletion(obstacle);
        }
        m_PostponedForDeletion.Clear();
    }

    public virtual void Init()
    {
        if(!m_DoManualSpawnCalls)
        {
            ResetTimer();
        }
    }

    /// <summary>
    /// Halts the timer and every obstacle's movement but destroys nothing.
    /// </summary>
    public virtual void Stop()
    {
        if (m_SpawnTimer != null)
        {
            m_SpawnTimer.Stop();
        }

        foreach (RaceObstacle obstacle in m_RaceObstacles)
        {
            obstacle.StopMovement();
        }
    }

    public virtual void SetRaceObstaclesSpeed(float speed)
    {
        foreach (RaceObstacle raceObstacle in m_RaceObstacles)
        {
            raceObstacle.MovingObject.MovementSpeed = speed;
        }
    }

    public virtual void SetRaceObstaclesBulletTimeMultiplier(float bulletTime)
    {
        m_BulletTimeMultiplier = bulletTime;
        foreach (RaceObstacle obstacle in m_RaceObstacles)
        {
            obstacle.MovingObject.BulletTimeMultiplier = bulletTime;
        }
    }

    /// <summary>
    /// Copies the car's lanes, removes the lane of the nearest obstacle still awaiting scoring, and
    /// picks one of the remaining lanes at random.
    /// </summary>
    public int GetFreeLane(Vector3 carPosition)
    {
        List<Lane> accessibleLane = new List<Lane>(m_Car.Lanes);

        RaceObstacle closestObs = null;
        float closestDist = float.MaxValue;
        foreach(RaceObstacle obstacle in m_RaceObstacles)
        {
            if (obstacle.DoPositionCheck)
            {
                float dist = Vector3.Distance(carPosition, obstacle.MovingObject.transform.position);
                if (dist < closestDist)
                {
                    closestDist = dist;
                    closestObs = obstacle;
                }
            }
        }

        if (closestObs != null && closestObs.ObstacleLane != null && accessibleLane.Contains(closestObs.ObstacleLane))
        {
            accessibleLane.Remove(closestObs.ObstacleLane);
        }

        int index = UnityEngine.Random.Range(0, accessibleLane.Count);

        // The result is an index into the car's lane list, not into m_Lanes.
        int result = m_Car.Lanes.IndexOf(accessibleLane[index]);

        return result;
    }

    /// <summary>
    /// Must run once, before any spawn; a repeated name makes Dictionary.Add throw.
    /// </summary>
    public void PreLoadAllObstacles()
    {
        foreach (string prefabName in m_PrefabsName)
        {
            m_PrefabsDictionnary.Add(prefabName, Resources.Load<RaceObstacle>(PREFABS_PREFIX + prefabName));
        }
    }

    protected void CheckObstaclesStatus()
    {
        if (m_Car == null)
            return;

        foreach (RaceObstacle obstacle in m_RaceObstacles)
        {
            // DoPositionCheck is cleared right after, so each obstacle is scored and restarts the
            // timer only once.
            if (obstacle.IsObstaclePastPoint(m_Car.transform.position) && obstacle.DoPositionCheck)
            {
                ResetSpawnTimer(obstacle);
                obstacle.DoPositionCheck = false;
                if (obstacle.IsDodged)
                {
                    m_CurrentObjCount++;
                    
                    if(m_OnRaceObstacleDodged != null)
                    {
                        m_OnRaceObstacleDodged();
                    }
                }
                else
                {
                    m_NumberOfObjectsHit++;

                    if(m_OnRaceObstacleHit != null)
                    {
                        m_OnRaceObstacleHit();
                    }
                }
            }
        }
    }

    /// <summary>
    /// A spawn time of zero or less queues a spawn immediately instead of starting the timer.
    /// </summary>
    protected virtual void ResetTimer()
    {
        if(m_SpawnTime > 0.0f)
        {
            m_SpawnTimer.Start(m_SpawnTime);
        }
        else
        {
            OnSpawnTimerDone();
        }
    }

    protected virtual void OnSpawnTimerDone()
    {
        m_NumberOfObjectsToSpawn++;
    }

    /// <summary>
    /// Queued manual lanes take priority; a lane without a queued name gets a random prefab through
    /// GetNextRaceObstacle.
    /// </summary>
    protected virtual void DoRaceObstacleSpawning()
    {
        if(m_AdditionLanes.Count > 0)
        {
            string name = string.Empty;
            if (m_AdditionNames.Count > 0)
            {
                name = m_AdditionNames[0];
                m_AdditionNames.RemoveAt(0);
                m_AdditionNames.TrimExcess();
            }

            SpawnObstacle(m_Lanes.IndexOf(m_AdditionLanes[0]), name);
            m_AdditionLanes.RemoveAt(0);
            m_AdditionLanes.TrimExcess();

            return;
        }

        // Range over integers 0..100: values 81 to 100 (20 of 101) choose a random lane, which can
        // still be the player's lane; the other 81 choose the car's current lane.
        int chance = UnityEngine.Random.Range(0, 101);

        if (chance > ODDS_OF_SPAWNING_IN_PLAYER_LANE)
        {
            SpawnObstacle(UnityEngine.Random.Range(0, m_Lanes.Count));
        }
        else
        {
            SpawnObstacle(m_Car.CurrentLaneIndex);
        }
    }

    protected virtual void SpawnObstacle(int laneIndex, string name = "")
    {
        RaceObstacle raceObstacle;

        if (string.IsNullOrEmpty(name))
        {
            raceObstacle = GetNextRaceObstacle();
        }
        else
        {
            raceObstacle = InstantiateRaceObstacle(name);
        }

        raceObstacle.transform.parent = this.transform;
        raceObstacle.transform.position = m_Lanes[laneIndex].RaceObstacleFlashAnchor + (Vector3.right * 100.0f);
        // The completion ratio is dodged / target, for example 2 / 5 = 0.4, which shortens the
        // warning for later obstacles.
        raceObstacle.Init(m_Lanes[laneIndex], (float)NumberOfObjectsDodged / (float)NumbersOfObjectsToDodge);

        raceObstacle.SetHintPosition();

        // Completion reports from the obstacle feed DestroyRaceObstacle, which queues deletion.
        raceObstacle.m_OnRaceObstacleDoneDelegate += DestroyRaceObstacle;

        raceObstacle.MovingObject.BulletTimeMultiplier = m_BulletTimeMultiplier;

        m_RaceObstacles.Add(raceObstacle);

        // Assigned after Init; the obstacle calls this once when it is revealed.
        raceObstacle.m_OnObstacleAppeared = OnObstacleAppeared;
    }

    /// <summary>
    /// Only queues the request; the spawn itself happens in the next LateUpdate.
    /// </summary>
    public virtual void ManualSpawnObstacle(Lane lane = null, string name = "")
    {
        m_NumberOfObjectsToSpawn++;

        if (lane != null)
        {
            m_AdditionLanes.Add(lane);
        }

        if(!string.IsNullOrEmpty(name))
        {
            m_AdditionNames.Add(name);
        }
    }

    /// <summary>
    /// With several prefabs, the last one chosen is excluded, so the same prefab never appears
    /// twice in a row.
    /// </summary>
    protected RaceObstacle GetNextRaceObstacle()
    {
        string prefabName = string.Empty;

        if (m_PrefabsName.Count > 1)
        {
            List<string> availablePrefabs = new List<string>(m_PrefabsName);

            if (!string.IsNullOrEmpty(m_LastObstacle))
            {
                availablePrefabs.Remove(m_LastObstacle);
                availablePrefabs.TrimExcess();
            }

            int index = UnityEngine.Random.Range(0, availablePrefabs.Count);

            m_LastObstacle = availablePrefabs[index];
            prefabName = m_LastObstacle;
        }
        else
        {
            prefabName = m_PrefabsName[0];
        }

        if (!string.IsNullOrEmpty(prefabName))
        {
            return InstantiateRaceObstacle(prefabName);
        }

        return null;
    }

    /// <summary>
    /// Deletion is deferred to LateUpdate rather than done inside the obstacle's callback.
    /// </summary>
    protected virtual void DestroyRaceObstacle(RaceObstacle raceObstacle)
    {
        m_PostponedForDeletion.Add(raceObstacle);
    }

    protected virtual void DoRaceObstacleDeletion(RaceObstacle raceObstacle)
    {
        if (m_OnRaceObstacleDestroyedDelegate != null)
        {
            // Reports the obstacle's dodged state before it is destroyed.
            m_OnRaceObstacleDestroyedDelegate(raceObstacle.IsDodged);
        }

        m_RaceObstacles.Remove(raceObstacle);
        raceObstacle.m_OnObstacleAppeared = null;
        Destroy(raceObstacle.gameObject);
    }

    /// <summary>
    /// Lowers the spawn time only after a dodge; a hit leaves it unchanged. In manual mode, or once
    /// IsOver is true, the timer is not restarted.
    /// </summary>
    protected void ResetSpawnTimer(RaceObstacle lastObjectDodged)
    {
        if (lastObjectDodged.IsDodged)
        {
            m_SpawnTime -= m_AfterDodgeSpawnReduction;

            if (m_SpawnTime < m_MinSpawnTime)
            {
                m_SpawnTime = m_MinSpawnTime;
            }
        }

        if (m_DoManualSpawnCalls)
            return;

        if(!IsOver)
        {
            ResetTimer();
        }
    }

    /// <summary>
    /// Returns null for a name that was not preloaded.
    /// </summary>
    protected RaceObstacle InstantiateRaceObstacle(string prefabName)
    {
        if (m_PrefabsDictionnary.ContainsKey(prefabName))
        {
            return Instantiate(m_PrefabsDictionnary[prefabName]);
        }

        return null;
    }

    /// <summary>
    /// Counts revealed obstacles and, on every third one, plays a voice line if none is playing; a
    /// third reveal that arrives during playback is skipped. The line index starts at a random
    /// position and then cycles: with 4 lines starting at 2, the order is 2, 3, 0, 1.
    /// </summary>
    protected void OnObstacleAppeared()
    {
        m_NumberOfSpawnedObjects++;

        if (m_LastIndexSpawnObjectVOPlayed == -1)
        {
            m_LastIndexSpawnObjectVOPlayed = UnityEngine.Random.Range(0, CodyVOs.m_RaceObstacleAppearVOs.Count);
        }

        if (!VOController.Instance.IsVOPlaying && m_NumberOfSpawnedObjects % 3 == 0)
        {
            CodyController.Instance.Play(CodyVOs.m_RaceObstacleAppearVOs[m_LastIndexSpawnObjectVOPlayed]);

            if (m_LastIndexSpawnObjectVOPlayed + 1 < CodyVOs.m_RaceObstacleAppearVOs.Count)
            {
                m_LastIndexSpawnObjectVOPlayed++;
            }
            else
            {
                m_LastIndexSpawnObjectVOPlayed = 0;
            }
        }
    }
}
