/*
 * Runs the spawn-and-shoot loop of the laser minigame. Pooled projectiles fly from spawn points
 * toward the bumblebee; keeping one targeted long enough destroys it, while contact disables the
 * robot. Initialize reads the configured tunings, sizes the touch area to the camera and fills the
 * pool, and StartMinigame then waits two seconds before the first spawn. LateUpdate enables
 * projectiles as they reach the touch area, moves them, shows hints, eases
 * LaserController.GlobalTimeScale into and out of slow motion by distance, and plays civilian
 * voice lines. Each ReleaseProjectile call after the initial fill spawns a replacement, until
 * enough destroyed projectiles fire the completion callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace RescueBots.BumblebeeLaser
{
    public class ProjectileController : MonoBehaviour
    {
        private const string CONFIG_KEY_DESTROY_TIME = "LaserMinigameProjectileDestroyTime";
        private const string CONFIG_KEY_REQUIRED_NB_DESTROYED_PROJECTILES = "LaserMinigameRequiredNbDestroyedProjectiles";
        private const string CONFIG_KEY_SHOOT_DISTANCE_MORBOTS = "LaserMinigameMorbotsShootDistance";
        private const string CONFIG_KEY_MORBOT_SHOOT_TIME = "LaserMinigameMorbotsShootTime";
        private const string CONFIG_KEY_MORBOT_PROJECTILE_SPEED = "LaserMinigameMorbotsProjectileSpeed";
        private const string CONFIG_KEY_MIN_BULLET_TIME_DISTANCE = "LaserMinigameMinBulletTimeDistance";
        private const string CONFIG_KEY_MAX_BULLET_TIME_DISTANCE = "LaserMinigameMaxBulletTimeDistance";


        /// <summary>
        /// Where released projectiles are parked out of view; each projectile receives it at
        /// creation.
        /// </summary>
        protected readonly Vector3 OFFSCREEN_POSITION = new Vector3(1000f, 1000f, 0f);

        protected const int REQUIRED_NB_DESTROYED_PROJ = 6;
        protected const float TIME_TO_KILL = 1.5f;
        /// <summary>
        /// The pool fill size, and also the number of initial ReleaseProjectile calls that are
        /// ignored.
        /// </summary>
        private const int MAX_AMOUNT_PROJECTILES = 3;

        /// <summary>
        /// How many recent spawn points SpawnProjectile avoids reusing.
        /// </summary>
        private const int NB_SPAWN_INDICES_TO_TRACK = 3;
        private const float MORBOTS_SHOOT_DISTANCE = 400f;
        private const float MORBOTS_SHOOT_TIME = 3f;
        private const float MORBOTS_PROJECTILE_SPEED = 5f;

        private const float TIME_BEFORE_FIRST_SPAWN = 2f;

        private const float CIVILIAN_VO_PLAY_DELAY = 10f;

        private readonly List<string> FEMALE_CIVILIAN_VOS = new List<string>
        {
            "HINT_CIV_01_F",
            "HINT_CIV_05_F",
            "HINT_CIV_06_F",
            "HINT_CIV_08_F",
            "HINT_CIV_09_F"
        };

        private readonly List<string> MALE_CIVILIAN_VOS = new List<string>
        {
            "HINT_CIV_01_M",
            "HINT_CIV_05_M",
            "HINT_CIV_06_M",
            "HINT_CIV_08_M",
            "HINT_CIV_09_M"
        };

        //Slow mo settings
        private const float DEFAULT_SLOWMO_TIME_SCALE = 0.1f;
        /// <summary>
        /// Bullet time starts when an enabled projectile is farther than the minimum and nearer
        /// than the maximum, and it ends once one comes nearer than the minimum. With these
        /// defaults, a projectile at 400 units starts it and one at 340 ends it.
        /// </summary>
        private const float DEFAULT_MIN_BULLET_TIME_DISTANCE = 350f;
        private const float DEFAULT_MAX_BULLET_TIME_DISTANCE = 450f;
        private const string SLOW_MO_LOOPING_SFX_TAG = "LASER_SLOW_MO_LOOPING_SFX";

        [SerializeField]
        protected BumblebeeLaserContext m_BumblebeeLaserContext;
        [SerializeField]
        protected ProgressionBar m_ProgressBar;
        [SerializeField]
        protected Collider m_BumblebeeCollider;
        /// <summary>
        /// Initialize resizes it to the camera's view; a disabled projectile becomes enabled when
        /// its collider bounds touch it.
        /// </summary>
        [SerializeField]
        protected BoxCollider m_TouchCollider;
        [SerializeField]
        protected Projectile m_ProjectilePrefab;

        [Space]
        [SerializeField]
        protected float m_ShowHintDistance = MORBOTS_SHOOT_DISTANCE;

        [SerializeField]
        protected bool m_RotateProjectiles = true;
        [SerializeField]
        protected List<Transform> m_SpawnPoints;
        /// <summary>
        /// Indices into m_SpawnPoints of the latest spawns, oldest first, trimmed to
        /// NB_SPAWN_INDICES_TO_TRACK after each spawn.
        /// </summary>
        protected List<int> m_LastSpawnPointIndicesUsed;

        [SerializeField]
        protected TelraTia.LandanoAnimations.LandanoAnimator m_ProjectileEnabledAnimation;

        [Header("SFX")]
        [SerializeField]
        private AudioClip m_SlowMoLoopStartSFX;
        [SerializeField]
        private AudioClip m_SlowMoLoopSFX;
        [SerializeField]
        private AudioClip m_SlowMoLoopEndSFX;

        /// <summary>
        /// False until the first spawn; it gates everything in LateUpdate except the spawn timer.
        /// </summary>
        protected bool m_CanSpawnProjectiles;
        protected float m_MorbotsProjectileSpeed;
        protected int m_RequiredNbDestroyedProjectiles;
        protected int m_CurrentNbDestroyedProjectiles;
        /// <summary>
        /// Next Id to hand out, so pool-created projectiles get 0, 1, 2 and so on.
        /// </summary>
        protected int m_NbInitializedProjectiles;

        /// <summary>
        /// Projectiles currently in play; SpawnProjectile adds to it and ReleaseProjectile removes
        /// from it.
        /// </summary>
        protected List<Projectile> m_AttackingProjectiles = new List<Projectile>();

        protected CameraShake2D m_CameraShake;
        protected CameraShake2D.CameraShakeWrapper m_CameraShakeValues;

        protected float m_DestroyTime;
        public int MaxAmountProjectile
        {
            get { return MAX_AMOUNT_PROJECTILES; }
        }

        private Action m_OnAllProjectilesDestroyed;
        /// <summary>
        /// Counts the ReleaseProjectile calls that were ignored, up to MAX_AMOUNT_PROJECTILES.
        /// </summary>
        private int m_InitialFillProjectileReleased;

        private float m_CamHeight;
        private float m_CamWidth;

        private float m_MorbotsShootDistance;
        private float m_MorbotsShootTime;

        private float m_CurrentCivilianVoTime;

        private Vector3 m_TempVector3 = Vector3.one;
        /// <summary>
        /// Bumblebee position with this controller's z, passed to CanMove.
        /// </summary>
        private Vector3 m_ObstacleTarget;

        private ProjectilePool m_ProjectilePool;

        private bool m_hasMaleCivilian;
        private bool m_HasFemaleCivilian;

        private bool m_HasSpawnedSecondProjectile;
        private bool m_HasSpawnedThirdProjectile;

        private Timer m_SpawnTimer;

        //bullet time
        private bool m_IsInSlowMotion;
        private Timer m_SlowMotionTimer;

        /// <summary>
        /// GlobalTimeScale target in slow motion; at 0.1, scaled movement runs at a tenth of normal
        /// speed.
        /// </summary>
        private float m_SlowMotionTimeScale = DEFAULT_SLOWMO_TIME_SCALE;
        /// <summary>
        /// Seconds taken to ease the time scale down, and below, back up.
        /// </summary>
        private float m_SlowDownTime = 0.15f;
        private float m_SpeedUpTime = 0.15f;

        /// <summary>
        /// Distance of the last projectile checked in the loop; all projectiles in a frame share
        /// it.
        /// </summary>
        private float m_DistanceBeeToObstacle;

        private float m_MinBulletTimeDistance;
        private float m_MaxBulletTimeDistance;


        /// <summary>
        /// Frame driver. The spawn timer ticks from StartMinigame on, while slow motion, voice
        /// lines and projectile handling wait until StartSpawning sets m_CanSpawnProjectiles.
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (PauseManager.Instance.IsPaused)
            {
                return;
            }

            if (m_SpawnTimer != null)
            {
                m_SpawnTimer.Update();
            }

            if (m_CanSpawnProjectiles)
            {
                m_SlowMotionTimer.Update();

                // Counts unscaled seconds. A line plays once the count passes
                // CIVILIAN_VO_PLAY_DELAY (10 s), and the count then restarts.
                m_CurrentCivilianVoTime += Time.deltaTime;
                if (m_CurrentCivilianVoTime > CIVILIAN_VO_PLAY_DELAY)
                {
                    m_CurrentCivilianVoTime = 0;
                    PlayCivilianVO();
                }

                for (int i = 0; i < m_AttackingProjectiles.Count; i++)
                {
                    if (m_AttackingProjectiles[i].IsEnabled)
                    {
                        m_DistanceBeeToObstacle = Vector3.Distance(m_AttackingProjectiles[i].transform.position,
                            m_BumblebeeCollider.transform.position);

                        // Each enabled projectile is tested in turn, so any one entering the
                        // window starts slow motion and any one inside the minimum ends it.
                        if (!m_IsInSlowMotion && m_DistanceBeeToObstacle < m_MaxBulletTimeDistance &&
                            m_DistanceBeeToObstacle > m_MinBulletTimeDistance)
                        {
                            StartSlowMotion();
                        }
                        else if (m_IsInSlowMotion && m_DistanceBeeToObstacle < m_MinBulletTimeDistance)
                        {
                            EndSlowMotion();
                        }

                        // The branches are exclusive: a targeted projectile is neither moved nor
                        // checked for contact, so it holds still while lasered.
                        if (m_AttackingProjectiles[i].IsTargeted)
                        {
                            // Full animation speed, since the slow-motion scale that
                            // UpdatePosition writes to the animator is not refreshed while the
                            // projectile is not moving.
                            m_AttackingProjectiles[i].AnimationSpeed = 1;
                            // Uses unscaled delta time, so the destroy threshold is in real
                            // seconds even during slow motion; with the default 1.5, a projectile
                            // breaks after 1.5 s of targeting.
                            m_AttackingProjectiles[i].CurrentTargetedTime += Time.deltaTime;
                            if (m_AttackingProjectiles[i].CurrentTargetedTime > m_DestroyTime)
                            {
                                DestroyedProjectile();

                                m_ProjectilePool.Release(m_AttackingProjectiles[i]);

                                if (m_CameraShake != null)
                                {
                                    m_CameraShake.StartShake(m_CameraShakeValues);
                                }
                            }
                        }
                        else if (m_BumblebeeCollider.bounds.Intersects(m_AttackingProjectiles[i].Collider.bounds))
                        {
                            HitBumblebee();

                            m_ProjectilePool.Release(m_AttackingProjectiles[i]);
                        }
                        else if (m_AttackingProjectiles[i].CanMove(m_ObstacleTarget, m_MorbotsShootDistance))
                        {
                            // Runs only when CanMove allows it; otherwise UpdateSpawnCounter is
                            // called with the shoot time, and the base Projectile ignores that
                            // call.
                            m_AttackingProjectiles[i].UpdatePosition();

                            // The hint starts once per projectile, when it comes within
                            // m_ShowHintDistance (400 by default); Release clears the flag again.
                            if (!m_AttackingProjectiles[i].IsShowingHint && Vector3.Distance(m_AttackingProjectiles[i].transform.position, m_BumblebeeCollider.transform.position) < m_ShowHintDistance)
                            {
                                m_AttackingProjectiles[i].ShowHint();
                            }
                        }
                        else
                        {
                            //start timer again
                            m_AttackingProjectiles[i].UpdateSpawnCounter(m_MorbotsShootTime);
                        }
                    }
                    else
                    {
                        // A disabled projectile keeps flying and joins the checks above once its
                        // bounds touch the camera-sized touch area.
                        if (m_AttackingProjectiles[i].Collider.bounds.Intersects(m_TouchCollider.bounds))
                        {
                            m_AttackingProjectiles[i].IsEnabled = true;
                            if (m_ProjectileEnabledAnimation != null)
                            {
                                m_ProjectileEnabledAnimation.transform.position = m_AttackingProjectiles[i].transform.position;
                                m_ProjectileEnabledAnimation.transform.rotation = m_AttackingProjectiles[i].transform.rotation;

                                // Mirrors the enable effect horizontally: x scale is -1 for a
                                // projectile left of the bumblebee and 1 otherwise. The other axes
                                // stay at 1 from m_TempVector3's starting value.
                                if (m_AttackingProjectiles[i].transform.position.x < m_BumblebeeCollider.transform.position.x)
                                {
                                    m_TempVector3.x = -1f;
                                }
                                else
                                {
                                    m_TempVector3.x = 1f;
                                }
                                m_ProjectileEnabledAnimation.transform.localScale = m_TempVector3;

                                m_ProjectileEnabledAnimation.PlayDefaultAnimation();
                            }
                        }

                        m_AttackingProjectiles[i].UpdatePosition();
                    }
                }
            }
        }

        /// <summary>
        /// The camera shake sits on the main camera's object, not on this one, so it is destroyed
        /// explicitly.
        /// </summary>
        protected virtual void OnDestroy()
        {
            m_OnAllProjectilesDestroyed = null;

            if (m_CameraShake != null)
            {
                Destroy(m_CameraShake);
            }
        }

        /// <summary>
        /// Must run before StartMinigame, because spawning needs the pool, the spawn history list
        /// and the slow-motion timer created here.
        /// </summary>
        public virtual void Initialize(Action onAllProjectilesDestroyed, HumanBuilder.eThemeKeys[] humanThemes)
        {
            m_OnAllProjectilesDestroyed = onAllProjectilesDestroyed;

            m_MorbotsShootDistance = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_SHOOT_DISTANCE_MORBOTS, MORBOTS_SHOOT_DISTANCE);
            m_MorbotsShootTime = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_MORBOT_SHOOT_TIME, MORBOTS_SHOOT_TIME);
            m_MorbotsProjectileSpeed = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_MORBOT_PROJECTILE_SPEED, MORBOTS_PROJECTILE_SPEED);

            m_MinBulletTimeDistance = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_MIN_BULLET_TIME_DISTANCE,
                DEFAULT_MIN_BULLET_TIME_DISTANCE);
            m_MaxBulletTimeDistance = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_MAX_BULLET_TIME_DISTANCE,
                DEFAULT_MAX_BULLET_TIME_DISTANCE);

            SetProjectileDestroyTime();

            // Orthographic size is half the view height. Size 5 with a 16:9 aspect gives a view of
            // 10 by about 17.8, which the touch collider then covers.
            m_CamHeight = 2 * CameraManager.Instance.MainCamera.orthographicSize;
            m_CamWidth = m_CamHeight * CameraManager.Instance.MainCamera.aspect;

            Vector3 size = m_TouchCollider.size;
            size.x = m_CamWidth;
            size.y = m_CamHeight;
            m_TouchCollider.size = size;

            InitProgressBar();

            // The pool receives the prefab Flipper's local rotation plus this controller's create
            // and release methods as callbacks.
            Vector3 flipRotation = m_ProjectilePrefab.GetComponentInChildren<Flipper>().transform.localEulerAngles;
            m_ProjectilePool = new ProjectilePool(flipRotation, CreateProjectile, ReleaseProjectile);
            m_ProjectilePool.Fill(MAX_AMOUNT_PROJECTILES);

            m_ObstacleTarget = m_BumblebeeCollider.transform.position;
            m_ObstacleTarget.z = transform.position.z;

            // Zero-length until StartSlowMotion or EndSlowMotion restarts it with a duration and
            // callbacks.
            m_SlowMotionTimer = new Timer(0);

            InitializeCameraShake();
            SetupHumanVOs(humanThemes);

            m_LastSpawnPointIndicesUsed = new List<int>();
        }

        /// <summary>
        /// Clearing the flag switches each targeted projectile back to its default animation;
        /// CurrentTargetedTime is kept.
        /// </summary>
        public virtual void ResetProjectileTargetTimers()
        {
            for (int i = 0; i < m_AttackingProjectiles.Count; i++)
            {
                m_AttackingProjectiles[i].IsTargeted = false;
            }
        }

        /// <summary>
        /// Same, but leaves the projectile with the given Id targeted; CreateProjectile gives each
        /// projectile a distinct Id.
        /// </summary>
        public void ResetProjectileTargetTimers(int id)
        {
            for (int i = 0; i < m_AttackingProjectiles.Count; i++)
            {
                if (id != m_AttackingProjectiles[i].Id)
                {
                    m_AttackingProjectiles[i].IsTargeted = false;
                }
            }
        }

        public virtual void StartMinigame()
        {
            // Two-second delay before StartSpawning; LateUpdate ticks this timer.
            m_SpawnTimer = new Timer(TIME_BEFORE_FIRST_SPAWN);
            m_SpawnTimer.m_OnDone = StartSpawning;
            m_SpawnTimer.Start();
        }

        /// <summary>
        /// Picks a random spawn point outside the recent ones and takes a projectile from the pool,
        /// aimed from that point at the bumblebee. For example, five points with recent indices 0,
        /// 2 and 4 leave 1 and 3; adding the pick makes four entries, and the oldest is dropped to
        /// keep three.
        /// </summary>
        protected virtual void SpawnProjectile()
        {
            List<Transform> spawnPointsAvailable = new List<Transform>(m_SpawnPoints);

            for (int i = 0; i < m_LastSpawnPointIndicesUsed.Count; i++)
            {
                spawnPointsAvailable.Remove(m_SpawnPoints[m_LastSpawnPointIndicesUsed[i]]);
            }

            // Up to three indices are excluded here, so at least four spawn points are needed once
            // three are tracked, or the available list comes out empty.
            int spawnIndex = m_SpawnPoints.IndexOf(spawnPointsAvailable[UnityEngine.Random.Range(0, spawnPointsAvailable.Count)]);

            m_LastSpawnPointIndicesUsed.Add(spawnIndex);
            if (m_LastSpawnPointIndicesUsed.Count > NB_SPAWN_INDICES_TO_TRACK)
            {
                m_LastSpawnPointIndicesUsed.RemoveAt(0);
            }

            m_AttackingProjectiles.Add(m_ProjectilePool.Get(m_SpawnPoints[spawnIndex].position, m_BumblebeeCollider.transform.position, m_RotateProjectiles));
        }

        protected virtual Projectile CreateProjectile()
        {
            Projectile projectile = Instantiate(m_ProjectilePrefab);
            // Parented to this controller and given the next sequential Id.
            projectile.Initialize(transform, OFFSCREEN_POSITION, m_NbInitializedProjectiles);
            m_NbInitializedProjectiles++;

            return projectile;
        }

        /// <summary>
        /// Release callback handed to the pool. The first MAX_AMOUNT_PROJECTILES calls only count
        /// and return. Later calls explode the projectile, drop it from play, leave slow motion and
        /// spawn a replacement, so the number in play stays level.
        /// </summary>
        protected virtual void ReleaseProjectile(Projectile projectile)
        {
            if (m_InitialFillProjectileReleased < MAX_AMOUNT_PROJECTILES)
            {
                m_InitialFillProjectileReleased++;
                return;
            }

            projectile.Release();
            m_AttackingProjectiles.Remove(projectile);

            EndSlowMotion();

            SpawnProjectile();
        }

        protected virtual void HitBumblebee()
        {
            m_BumblebeeLaserContext.DisableRobot();
        }

        protected virtual void DestroyedProjectile()
        {
            m_ProgressBar.AddSuccess();
            m_CurrentNbDestroyedProjectiles++;

            // On reaching the required count (6 by default), every projectile in play explodes
            // silently and the completion callback runs. The callback is nulled after use, so
            // further destroys never call it again.
            if (m_CurrentNbDestroyedProjectiles >= m_RequiredNbDestroyedProjectiles)
            {
                for (int i = 0; i < m_AttackingProjectiles.Count; i++)
                {
                    m_AttackingProjectiles[i].Release(false);
                }

                if (m_OnAllProjectilesDestroyed != null)
                {
                    m_OnAllProjectilesDestroyed();
                    m_OnAllProjectilesDestroyed = null;
                }
            }
        }

        protected virtual void InitProgressBar()
        {
            // Defaults to 6 when the configuration has no value, and the bar is initialised with
            // the same count.
            m_RequiredNbDestroyedProjectiles = ConfigurationManager.Instance.GetIntValue(CONFIG_KEY_REQUIRED_NB_DESTROYED_PROJECTILES, REQUIRED_NB_DESTROYED_PROJ);
            m_ProgressBar.Init(m_RequiredNbDestroyedProjectiles);
        }

        protected virtual void SetProjectileDestroyTime()
        {
            m_DestroyTime = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_DESTROY_TIME, TIME_TO_KILL);
        }

        private void InitializeCameraShake()
        {
            // Added to the main camera's object at runtime, hence the Destroy in OnDestroy.
            m_CameraShake = CameraManager.Instance.MainCamera.gameObject.AddComponent<CameraShake2D>();
            m_CameraShakeValues = new CameraShake2D.CameraShakeWrapper();
            m_CameraShakeValues.Duration = 0.15f;
            m_CameraShakeValues.Amplitude = 2f;
        }

        private void SetupHumanVOs(HumanBuilder.eThemeKeys[] humanThemes)
        {
            // Only the Female and Male themes count; any other values, or a null array, leave both
            // flags false.
            if (humanThemes != null)
            {
                for (int i = 0; i < humanThemes.Length; i++)
                {
                    if (humanThemes[i] == HumanBuilder.eThemeKeys.Female)
                    {
                        m_HasFemaleCivilian = true;
                    }
                    else if (humanThemes[i] == HumanBuilder.eThemeKeys.Male)
                    {
                        m_hasMaleCivilian = true;
                    }
                }
            }
        }

        private void PlayCivilianVO()
        {
            string vo = string.Empty;

            // With both kinds present, a coin flip picks the female or male list, and then a
            // random line from that list.
            if (m_hasMaleCivilian && m_HasFemaleCivilian)
            {
                int random = UnityEngine.Random.Range(0, 2);
                if (random == 0)
                {
                    vo = FEMALE_CIVILIAN_VOS[UnityEngine.Random.Range(0, FEMALE_CIVILIAN_VOS.Count)];
                }
                else
                {
                    vo = MALE_CIVILIAN_VOS[UnityEngine.Random.Range(0, MALE_CIVILIAN_VOS.Count)];
                }
            }
            else if (m_hasMaleCivilian)
            {
                vo = MALE_CIVILIAN_VOS[UnityEngine.Random.Range(0, MALE_CIVILIAN_VOS.Count)];
            }
            else if (m_HasFemaleCivilian)
            {
                vo = FEMALE_CIVILIAN_VOS[UnityEngine.Random.Range(0, FEMALE_CIVILIAN_VOS.Count)];
            }

            VOController.sVOInfo voToPlay = new VOController.sVOInfo(vo);
            voToPlay.m_IsQueued = true;
            voToPlay.m_IsForced = false;
            VOController.Instance.PlayVO(voToPlay);
        }

        /// <summary>
        /// Eases GlobalTimeScale from 1 to m_SlowMotionTimeScale over m_SlowDownTime through
        /// SlowDown, then fixes it in OnSlowMotionStarted; the looping slow-motion sound starts at
        /// once.
        /// </summary>
        private void StartSlowMotion()
        {
            m_IsInSlowMotion = true;

            m_SlowMotionTimer.m_OnDone = OnSlowMotionStarted;
            m_SlowMotionTimer.m_OnUpdate = SlowDown;

            m_SlowMotionTimer.Start(m_SlowDownTime);

            AudioManager.Instance.PlayLoopingSFX(SLOW_MO_LOOPING_SFX_TAG, m_SlowMoLoopStartSFX, m_SlowMoLoopSFX, m_SlowMoLoopEndSFX);
        }

        /// <summary>
        /// Sets the exact slow-motion scale at the end of the ease, but only if slow motion is
        /// still on.
        /// </summary>
        private void OnSlowMotionStarted()
        {
            if (m_IsInSlowMotion)
            {
                LaserController.GlobalTimeScale = m_SlowMotionTimeScale;
            }
        }

        /// <summary>
        /// Does nothing unless slow motion is on, so ReleaseProjectile can call it on every
        /// release.
        /// </summary>
        private void EndSlowMotion()
        {
            if (m_IsInSlowMotion)
            {
                m_IsInSlowMotion = false;

                // Replacing both callbacks means an unfinished slow-down no longer calls SlowDown
                // or OnSlowMotionStarted on this timer.
                m_SlowMotionTimer.m_OnDone = OnSlowMotionEnd;
                m_SlowMotionTimer.m_OnUpdate = SpeedUp;

                m_SlowMotionTimer.Start(m_SpeedUpTime);

                AudioManager.Instance.StopLoopingSFX(SLOW_MO_LOOPING_SFX_TAG, false);
            }
        }

        private void OnSlowMotionEnd()
        {
            LaserController.GlobalTimeScale = 1f;
        }

        /// <summary>
        /// Example: a Ratio of 0.5 gives 1 + (0.1 - 1) × 0.5 = 0.55. It stops writing once
        /// EndSlowMotion has cleared the flag.
        /// </summary>
        private void SlowDown()
        {
            if (m_IsInSlowMotion)
            {
                LaserController.GlobalTimeScale =
                    Mathf.Lerp(1f, m_SlowMotionTimeScale, m_SlowMotionTimer.Ratio);
            }
        }

        /// <summary>
        /// Mirror of SlowDown, from the slow-motion scale back to 1; OnSlowMotionEnd then sets
        /// exactly 1.
        /// </summary>
        private void SpeedUp()
        {
            LaserController.GlobalTimeScale =
                Mathf.Lerp(m_SlowMotionTimeScale, 1f, m_SlowMotionTimer.Ratio);
        }

        /// <summary>
        /// Only one projectile is spawned here; later ones come from ReleaseProjectile replacing
        /// each released projectile.
        /// </summary>
        private void StartSpawning()
        {
            m_CanSpawnProjectiles = true;
            SpawnProjectile();
        }
    }
}
