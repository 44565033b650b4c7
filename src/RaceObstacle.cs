/*
 * Drives one race obstacle from its warning to its movement. The spawner calls Init with a lane
 * and the completion ratio; Init plays the alert, turns on position checks and starts a 0.1 s
 * flash timer that Update advances. OnFlashTimerDone alternates the alert hint on and off until
 * the flash count is reached, then shows the sprites and VFX, enables the bullet time zone and the
 * MovingObject, and links the mover's reset to m_OnRaceObstacleDoneDelegate. The spawner reads
 * DoPositionCheck, IsDodged and IsObstaclePastPoint to score the obstacle, and setting IsDodged to
 * false plays the hit particles.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaceObstacle : MonoBehaviour
{
    /// <summary>
    /// The done delegate fires when the MovingObject resets; the appeared delegate fires at most
    /// once, when the obstacle is revealed.
    /// </summary>
    public delegate void OnRaceObstacleDoneDelegate(RaceObstacle raceObstacle); public OnRaceObstacleDoneDelegate m_OnRaceObstacleDoneDelegate;
    public delegate void OnObstacleAppeared(); public OnObstacleAppeared m_OnObstacleAppeared;

    protected const float TIME_BETWEEN_FLASH = 0.1f;
    protected const int FLASH_TOTAL_COUNT = 8;

    /// <summary>
    /// Offset from the car's position where hit particles are placed.
    /// </summary>
    protected readonly Vector3 PARTICLE_OFFSET = new Vector3(65, 0, -10);

    [SerializeField]
    protected Renderer m_AlertHint;
    [SerializeField]
    protected List<ParticleSystem> m_VFXParticles = new List<ParticleSystem>();
    [SerializeField]
    protected List<Renderer> m_ObstacleSprites = new List<Renderer>();
    [SerializeField]
    protected ParticleSystem m_HitParticles;

    [SerializeField]
    protected MovingObject m_MovingObject;

    [SerializeField]
    protected BulletTimeZone m_BulletTimeZone;

    [SerializeField]
    protected AudioClip m_AlertSFX;

    /// <summary>
    /// Starts as true, so an obstacle counts as dodged unless something sets IsDodged to false
    /// before the spawner's pass check.
    /// </summary>
    protected bool m_IsDodged = true;

    protected int m_FlashCounter = 0;

    /// <summary>
    /// Every tick of 0.1 s either hides the hint or counts a flash; see OnFlashTimerDone.
    /// </summary>
    protected Timer m_FlashTimer = new Timer(TIME_BETWEEN_FLASH);

    protected Lane m_Lane;
    protected BoxCollider m_BoxCollider;

    /// <summary>
    /// While true, the spawner still has to score this obstacle; it clears the flag after scoring.
    /// </summary>
    protected bool m_CheckPosition;

    protected readonly Vector3 HINT_OFFSET = new Vector3(150, 0, -10);
    /// <summary>
    /// The car counts as past the obstacle once its x is more than 300 beyond the obstacle's x.
    /// </summary>
    protected readonly Vector3 POSITION_CHECK_OFFSET = new Vector3(300, 0, 0);

    /// <summary>
    /// Flashes before reveal, reduced by UpdateNumberOfFlash with progress and kept between 4 and
    /// 8.
    /// </summary>
    protected int m_CurrentNumberOfFlash = FLASH_TOTAL_COUNT;

    public MovingObject MovingObject
    {
        get { return m_MovingObject; }
    }

    public bool IsDodged
    {
        get { return m_IsDodged; }
        set 
        { 
            m_IsDodged = value;

            // Only a change to false has an effect: hit particles are placed at the car and
            // played.
            if(!m_IsDodged)
            {
                if(m_HitParticles != null)
                {
                    if(MinigameController.Instance != null)
                    {
                        m_HitParticles.transform.position = (MinigameController.Instance as RaceController).CarContext.transform.position + PARTICLE_OFFSET;
                    }
                    m_HitParticles.Play();
                }
            }
        }
    }

    public bool DoPositionCheck
    {
        get { return m_CheckPosition; }
        set { m_CheckPosition = value; }
    }

    public Lane ObstacleLane
    {
        get { return m_Lane; }
    }

    /// <summary>
    /// Hides the hint, sprites and movement until the flash cycle reveals them, and connects the
    /// timer's completion to OnFlashTimerDone.
    /// </summary>
    protected virtual void Start()
    {
        if (m_AlertHint != null)
        {
            m_AlertHint.enabled = false;
        }

        m_MovingObject.enabled = false;

        foreach (Renderer sprite in m_ObstacleSprites)
        {
            sprite.enabled = false;
        }

        m_FlashTimer.IsHandlingPauseManager = true;
        m_FlashTimer.m_OnDone = OnFlashTimerDone;
    }

    protected virtual void Update()
    {
        if (m_FlashTimer != null)
        {
            m_FlashTimer.Update();
        }
    }

    /// <summary>
    /// The flash timer started here only advances in Update, so the reveal happens over later
    /// frames.
    /// </summary>
    public virtual void Init(Lane lane, float completionRatio = 0.0f)
    {
        m_BoxCollider = GetComponent<BoxCollider>();
        m_FlashTimer.Start();
        m_Lane = lane;

        AudioManager.Instance.PlaySFX(m_AlertSFX);

        m_CheckPosition = true;

        UpdateNumberOfFlash(completionRatio);
    }

    public virtual void SetBulletTimeMultiplier(float ratio) { }

    public void SetHintPosition()
    {
        m_AlertHint.transform.position = m_Lane.GetCarAccessiblePoint(1.0f) + HINT_OFFSET;
    }

    /// <summary>
    /// Example: an obstacle at x = 1000 is past a car at x = 1350, but not past one at x = 1300.
    /// </summary>
    public bool IsObstaclePastPoint(Vector3 position)
    {
        Vector3 anchor = transform.position + POSITION_CHECK_OFFSET;

        if (position.x > anchor.x)
            return true;

        return false;
    }

    public void StopMovement()
    {
        m_MovingObject.StopMovement();
    }

    /// <summary>
    /// Example: ratio 0.3 gives 8 - 2 = 6 flashes, and ratio 0.9 gives 8 - 7 = 1, which is clamped
    /// up to 4.
    /// </summary>
    protected virtual void UpdateNumberOfFlash(float currentCompletionRatio)
    {
        m_CurrentNumberOfFlash = FLASH_TOTAL_COUNT - Mathf.FloorToInt(currentCompletionRatio * FLASH_TOTAL_COUNT);
        m_CurrentNumberOfFlash = Mathf.Clamp(m_CurrentNumberOfFlash, 4, FLASH_TOTAL_COUNT);
    }

    /// <summary>
    /// The hint starts hidden, so ticks alternate between counting a flash and showing the hint,
    /// then hiding it. With 8 flashes the hint appears 7 times, and the reveal happens on the 8th
    /// counting tick.
    /// </summary>
    protected virtual void OnFlashTimerDone()
    {
        if (m_AlertHint != null && m_AlertHint.enabled)
        {
            m_AlertHint.enabled = false;
            m_FlashTimer.Start();
        }
        else
        {
            m_FlashCounter++;
            // Equality is used, so the reveal happens only on the tick where the counter reaches
            // the flash count exactly.
            if (m_FlashCounter == m_CurrentNumberOfFlash)
            {
                foreach (Renderer sprite in m_ObstacleSprites)
                {
                    sprite.enabled = true;
                }

                AudioManager.Instance.StopSFX(m_AlertSFX);

                foreach (ParticleSystem particles in m_VFXParticles)
                {
                    particles.Play();
                }

                m_BulletTimeZone.InitBulletTimeZone();

                m_MovingObject.enabled = true;
                // When the mover resets, OnRaceObstacleDone notifies the spawner, which queues
                // this obstacle for deletion.
                m_MovingObject.m_OnResetDelegate += OnRaceObstacleDone;

                if (m_OnObstacleAppeared != null)
                {
                    m_OnObstacleAppeared();
                    // Cleared after the call so it fires only once.
                    m_OnObstacleAppeared = null;
                }
            }
            else
            {
                m_AlertHint.enabled = true;
                m_FlashTimer.Start();
            }
        }
    }

    protected virtual void OnRaceObstacleDone()
    {
        if (m_OnRaceObstacleDoneDelegate != null)
        {
            m_OnRaceObstacleDoneDelegate(this);
        }
    }
}
