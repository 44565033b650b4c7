/*
 * Runs a lane-dodging minigame: it loads tuning from configuration, starts the spawner after the
 * intro, and each unpaused frame scrolls the background, box-casts from the character to find hits
 * and obstacles that trigger slow motion, retires obstacle groups that reach the spawner's move
 * target and ends the game once the progress bar completes. Dodged groups feed the progress bar
 * and a voice-over cooldown shared with hits. The spawner reads this controller's lane and time
 * scale, and the warning counts it raises are lowered here.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using LorreLin;

public class ZalvimexSmashController : MinigameController
{
    private const string CONFIG_KEY_AMOUNT_OF_OBSTACLES_TO_DODGE    = "SmashMinigameAmountOfObstaclesToDodge";
    private const string CONFIG_KEY_GAME_SPEED                      = "SmashMinigameGameSpeed";

    private const int DEFAULT_AMOUNT_TO_DODGE = 8;
    private const float DEFAULT_GAME_SPEED = 10f;

    private const string CONFIG_KEY_ENEMY_DETECT_DISTANCE   = "SmashMinigameEnemyDetectDistance";

    private const float DEFAULT_ENEMY_DETECT_DISTANCE       = 215f;

    private const string CONFIG_KEY_OBSTACLES_PASSED_FOR_VO = "SmashMinigameNbObstaclesPassedForVO";
    private const int DEFAULT_OBSTACLES_PASSED_FOR_VO = 2;

    public enum eTheme
    {
        POWER_STATION,
        WILDFIRE,
        AVALANCHE
    }

    [SerializeField]
    eTheme m_CurrentTheme;
    public eTheme CurrentTheme
    {
        get
        {
            return m_CurrentTheme;
        }
    }

    public enum eLane
    {
        LEFT_LANE,
        CENTRE_LANE,
        RIGHT_LANE
    }

    private const string ENGINE_LOOPING_SFX_TAG = @"SMASH_ENGINE_LOOPING_SFX";

    [SerializeField]
    LorreLinCharacter m_Character;

    [SerializeField]
    LorreLinTransitionController m_TransitionController;

    [SerializeField]
    LorreLinTouchHandler m_TouchHandler;

    [SerializeField]
    ObstacleSpawner m_Spawner;

    [SerializeField]
    ProgressionBar m_ProgressBar;

    [SerializeField]
    WarningSystemController m_Warnings;

    [SerializeField]
    Transform m_HidePoint;
    [SerializeField]
    HumansController m_HumanController;

    [Header("Lane Markers")]
    [SerializeField]
    Transform m_LeftLane;
    [SerializeField]
    Transform m_CentreLane;
    [SerializeField]
    Transform m_RightLane;

    private int m_ObstaclesToDodge = 1;
    private int m_ObstaclesDodged;

    /// <summary>
    /// Multiplier for all scaled timers and speeds; PlayOutro and OnMinigameEnded force it back to
    /// 1.
    /// </summary>
    private float m_GlobalTimeScale = 1;
    public float GlobalTimeScale
    {
        get
        {
            return m_GlobalTimeScale;
        }
        set
        {
            m_GlobalTimeScale = value;
        }
    }

    private float m_GameSpeed = 1;
    /// <summary>
    /// Background scroll speed is the configured game speed times the global time scale, for
    /// example 10 × 0.5 = 5.
    /// </summary>
    public float ScaledGameSpeed
    {
        get
        {
            return m_GlobalTimeScale * m_GameSpeed;
        }
    }

    /// <summary>
    /// Shared hit buffer for both box casts, so at most five hits are seen per cast.
    /// </summary>
    RaycastHit[] m_Collisions = new RaycastHit[5];

    float m_SlowMoDetectDistance;

    [SerializeField]
    List<ScrollingTexture> m_ScrollingTextures = new List<ScrollingTexture>();
    [SerializeField]
    List<BackgroundElementController> m_BackgroundControllers = new List<BackgroundElementController>();

    /// <summary>
    /// m_HitVOCount counts hits and dodges since the last hit voice-over; a line plays once it
    /// reaches m_HitVOCooldownCount.
    /// </summary>
    private int m_HitVOCount;
    private int m_HitVOCooldownCount;

    [Header("SFX")]
    [SerializeField]
    AudioClip m_EngineLoopStartSFX;
    [SerializeField]
    AudioClip m_EngineLoopSFX;
    [SerializeField]
    AudioClip m_EngineLoopEndSFX;
    [SerializeField]
    AudioClip m_HitSFX;

    private bool m_EnableTouches;

    public eLane ZalvimexLane
    {
        get
        {
            // Picks the lane marker nearest the character by full 3D distance; comparisons are
            // strict, so on a tie left beats right and right beats centre.
            float currLaneXDist = 0;
            currLaneXDist = Vector3.Distance(m_LeftLane.position, m_Character.transform.position);
            eLane closestLane = eLane.LEFT_LANE;

            if (Vector3.Distance(m_RightLane.position, m_Character.transform.position) < currLaneXDist)
            {
                currLaneXDist = Vector3.Distance(m_RightLane.position, m_Character.transform.position);
                closestLane = eLane.RIGHT_LANE;
            }

            if (Vector3.Distance(m_CentreLane.position, m_Character.transform.position) < currLaneXDist)
            {
                currLaneXDist = Vector3.Distance(m_CentreLane.position, m_Character.transform.position);
                closestLane = eLane.CENTRE_LANE;
            }

            return closestLane;
        }
    }

    public bool IsGameOver
    {
        get
        {
            // The game counts as over once CheckForGameEnd has cleared the progress bar reference.
            return m_ProgressBar == null;
        }
    }

    public static ZalvimexSmashController CastedInstance
    {
        get
        {
            // Casts the base Instance, which throws if the current instance is another controller
            // type.
            return (ZalvimexSmashController)Instance;
        }
    }

    private void Update()
    {
        if (!PauseManager.Instance.IsPaused)
        {
            // Order matters each frame: collisions are checked before groups are retired, so a
            // group reaching the move target can still be hit this frame, and the end check comes
            // last.
            ScrollBG();

            // check collisions
            CheckCollisions();

            // check for collision pattern kill
            CheckForPatternKill();

            // check for game end
            CheckForGameEnd();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        StopLoopingSFX();
    }

    public override void Initialize()
    {
        // Config values must load first, since m_ObstaclesToDodge sizes the progress bar below.
        LoadConfigValues();

        //init character
        m_Character.Initialize();

        //init spawner
        m_Spawner.Initialize();

        m_ProgressBar.Init(m_ObstaclesToDodge);

        foreach(BackgroundElementController controller in m_BackgroundControllers)
        {
            controller.StartSpawning();
        }

        m_HumanController.Init(null);
        m_HumanController.Spawn(eHumanStateId.NEED_HELP_STATE, 2);

        // The base initialization runs after all child systems are set up.
        base.Initialize();
    }

    public override void PlayIntro()
    {
        base.PlayIntro();

        // The transition calls ProceedToNextState when the intro ends, and the engine loop starts
        // alongside it.
        m_TransitionController.PlayIntro(m_MinigameContext.ProceedToNextState);
        AudioManager.Instance.PlayLoopingSFX(ENGINE_LOOPING_SFX_TAG, m_EngineLoopStartSFX, m_EngineLoopSFX, m_EngineLoopEndSFX);
    }

    public override void OnIntroCompleted()
    {
        base.OnIntroCompleted();

        // Spawning and touch input only begin after the intro, so no obstacles appear during the
        // transition.
        m_Spawner.StartSpawning();
        m_EnableTouches = true;
    }

    public override void PlayOutro()
    {
        base.PlayOutro();

        //enforce normal game speed
        m_GlobalTimeScale = 1;

        // Deactivates all live obstacle groups and hides the warnings before the outro plays.
        m_Spawner.OnGameComplete();

        m_TransitionController.PlayOutro(m_MinigameContext.ProceedToNextState);
        AudioManager.Instance.StopLoopingSFX(ENGINE_LOOPING_SFX_TAG);
        m_EnableTouches = false;
    }

    public override void OnMinigameEnded()
    {
        m_GlobalTimeScale = 1;
        
        // stop looping engine
        StopLoopingSFX();

        base.OnMinigameEnded();
    }

    public override bool OnTouchBegan(TouchEvent evt)
    {
        if (m_EnableTouches)
        {
            m_TouchHandler.OnTouchBegan(evt);
        }

        // Returns true whether or not touches are enabled.
        return true;
    }

    public override void OnTouchMoved(TouchEvent evt)
    {
        if (m_EnableTouches)
        {
            m_TouchHandler.OnTouchMoved(evt);
        }
    }

    public override void OnTouchEnded(TouchEvent evt)
    {
        if (m_EnableTouches)
        {
            m_TouchHandler.OnTouchEnded(evt);
        }
    }

    private void LoadConfigValues()
    {
        m_ObstaclesToDodge = ConfigurationManager.Instance.GetIntValue(CONFIG_KEY_AMOUNT_OF_OBSTACLES_TO_DODGE, DEFAULT_AMOUNT_TO_DODGE);
        m_GameSpeed = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_GAME_SPEED, DEFAULT_GAME_SPEED);

        m_SlowMoDetectDistance = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_ENEMY_DETECT_DISTANCE, DEFAULT_ENEMY_DETECT_DISTANCE);

        m_HitVOCooldownCount = ConfigurationManager.Instance.GetIntValue(CONFIG_KEY_OBSTACLES_PASSED_FOR_VO, DEFAULT_OBSTACLES_PASSED_FOR_VO);
        // Starting at the cooldown value means the very first hit plays the voice-over.
        m_HitVOCount = m_HitVOCooldownCount;
    }

    private void OnObstacleDodged()
    {
        m_ObstaclesDodged++;
        m_ProgressBar.AddSuccess();

        // Caps the dodge count at the target so extra dodges after completion don't push it past
        // the goal.
        if (m_ObstaclesDodged > m_ObstaclesToDodge)
        {
            m_ObstaclesDodged = m_ObstaclesToDodge;
        }

        // Dodges also advance the voice-over cooldown, so passing obstacles counts toward the next
        // hit line.
        m_HitVOCount++;
    }

    private void CheckForGameEnd()
    {
        if (m_ProgressBar != null && m_ProgressBar.IsProgressComplete())
        {
            // Clearing the bar makes this fire once and turns IsGameOver true.
            m_ProgressBar = null;
            m_MinigameContext.ProceedToNextState();
        }
    }

    private void ScrollBG()
    {
        foreach(ScrollingTexture scrollTexture in m_ScrollingTextures)
        {
            // Scrolling textures get the combined speed, while background controllers receive the
            // time scale and base speed separately.
            scrollTexture.TimeScale = ScaledGameSpeed;
        }

        foreach (BackgroundElementController controller in m_BackgroundControllers)
        {
            controller.TimeScale = m_GlobalTimeScale;
            controller.GameSpeed = m_GameSpeed;
        }
    }

    private void CheckCollisions()
    {
        //collision check
        if (m_Character.Collider.enabled)
        {
            // Clearing the buffer keeps hits from an earlier cast from being read again, since
            // unfilled slots keep old data.
            System.Array.Clear(m_Collisions, 0, m_Collisions.Length);

            // Casts the character's box forward without a distance limit, only against the
            // Obstacle layer.
            Physics.BoxCastNonAlloc(m_Character.Collider.bounds.center, m_Character.Collider.bounds.extents,
                                    Vector3.forward, m_Collisions, m_Character.Collider.transform.rotation,
                                    Mathf.Infinity, 1 << LayerMask.NameToLayer("Obstacle"));

            foreach (RaycastHit hit in m_Collisions)
            {
                if (hit.collider != null)
                {
                    // The obstacle component is looked up from the hit collider's parent and its
                    // children.
                    BaseObstacle hitObject = hit.transform.parent.GetComponentInChildren<BaseObstacle>();
                    if (hitObject != null)
                    {
                        hitObject.OnCollision();
                        m_Character.OnCollision();
                        AudioManager.Instance.PlaySFX(m_HitSFX);

                        // Voice-over cooldown: with a cooldown of 2, a line plays and the count
                        // resets to 1, the next hit raises it to 2, and the hit after that plays
                        // again.
                        if (m_HitVOCount >= m_HitVOCooldownCount)
                        {
                            var voData = new VOController.sVOInfo("TUTO_CH_RACE_04");
                            VOController.Instance.PlayVO(voData, null);
                            m_HitVOCount = 1;
                        }
                        else
                        {
                            m_HitVOCount++;
                        }
                    }
                }
            }
        }

        //slow mo check
        System.Array.Clear(m_Collisions, 0, m_Collisions.Length);

        // The slow-motion cast points up, is limited to the configured detect distance and runs
        // even when the character's collider is disabled.
        Physics.BoxCastNonAlloc(m_Character.Collider.bounds.center, m_Character.Collider.bounds.extents,
                                Vector3.up, m_Collisions, m_Character.Collider.transform.rotation,
                                m_SlowMoDetectDistance, 1 << LayerMask.NameToLayer("Obstacle"));

        bool shouldDisableSlowMo = true;

        foreach (RaycastHit hit in m_Collisions)
        {
            if (hit.collider != null)
            {
                Obstacle hitObject = hit.transform.parent.GetComponent<Obstacle>();
                if (hitObject != null && hitObject.EnableSlowMotion)
                {
                    // Only the first spawned group is asked for the free lane, and the loop stops
                    // at the first obstacle that enables slow motion.
                    shouldDisableSlowMo = false;

                    //top obstacle has been hit -- slow time
                    int freeLaneIndex = m_Spawner.CurrentlySpawnedGroups[0].GetFreeLane(hitObject);

                    // The free lane decides which warning position goes to the character: -1 gives
                    // the left one, 0 the centre one, and anything else the right one.
                    if(freeLaneIndex == -1)
                    {
                        m_Character.EnableSlowMotion(true, m_Warnings.LeftWarning);
                    }
                    else if(freeLaneIndex == 0)
                    {
                        m_Character.EnableSlowMotion(true, m_Warnings.CenterWarning);
                    }
                    else
                    {
                        m_Character.EnableSlowMotion(true, m_Warnings.RightWarning);
                    }

                    break;
                }
            }
        }

        if (shouldDisableSlowMo)
        {
            // Without a slow-motion obstacle in range, slow motion is switched off on every frame.
            m_Character.EnableSlowMotion(false, Vector3.zero);
        }
    }

    private void CheckForPatternKill()
    {
        //only advance the index when no group was removed -- to be able to eliminate all of the outdated groups
        int i = 0;
        while (i < m_Spawner.CurrentlySpawnedGroups.Count)
        {
            //disable the warning indicator when the front row is between the character and a warning
            if (m_Spawner.CurrentlySpawnedGroups[i].IsWarningOn)
            {
                // The warning is lowered once per group: turning IsWarningOn off keeps the -1 per
                // lane from repeating on later frames.
                if (m_Spawner.CurrentlySpawnedGroups[i].transform.position.y < m_Character.transform.position.y)
                {
                    m_Spawner.CurrentlySpawnedGroups[i].IsWarningOn = false;
                    m_Warnings.UpdateWarnings(
                        m_Spawner.CurrentlySpawnedGroups[i].HasLeftLaneFrontLineObstacle ? -1 : 0,
                        m_Spawner.CurrentlySpawnedGroups[i].HasCenterLaneFrontLineObstacle ? -1 : 0,
                        m_Spawner.CurrentlySpawnedGroups[i].HasRightLaneFrontLineObstacle ? -1 : 0);
                }
            }

            // A group is retired only when its y matches the move target's y within float
            // tolerance; collided groups are hidden without counting as dodged.
            if (Mathf.Approximately(m_Spawner.CurrentlySpawnedGroups[i].transform.position.y, m_Spawner.PatternMoveTarget.position.y))
            {
                if(!m_Spawner.CurrentlySpawnedGroups[i].HasCollided)
                {
                    OnObstacleDodged();
                }

                m_Spawner.CurrentlySpawnedGroups[i].Hide(m_HidePoint);
                m_Spawner.CurrentlySpawnedGroups.Remove(m_Spawner.CurrentlySpawnedGroups[i]);

            }
            else
            {
                i++;
            }
        }
    }

    private void StopLoopingSFX()
    {
        // AudioManager is checked first because this also runs from OnDestroy; the character's
        // loop is stopped either way.
        if (!AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.StopLoopingSFX(ENGINE_LOOPING_SFX_TAG);
        }
        //stop vo looping SFX
        m_Character.StopLoopingSFX();
    }
}
