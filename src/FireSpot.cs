/*
 * Drives a fire spot whose intensity, inherited from SpraySpot, controls a fire sprite and a smoke
 * particle system and links it to neighbouring spots. Each frame the base update moves the
 * intensity ratio. The overrides here then spread fire to the listed neighbours while the ratio
 * sits at 1, push neighbours to start dying out while this spot is falling, and resize the sprite
 * once the fire has started. Crossing 0.8 plays a short iTween explosion (scale and lift up, then
 * back) and a random sound. Only when the scale-down finishes does m_FireStarted let the per-frame
 * scaling take over. Smoke starts at 0.4, and both fire and smoke hide at or below 0.2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// <summary>
/// A fire spread contaminating other FireSpots
/// </summary>
public class FireSpot : SpraySpot
{
    #region Delegates

    public delegate void FireSpreadDelegate();

    #endregion

    #region Constants

    /// <summary>
    /// These three ratios form a band: fire appears at 0.8 but hides only at 0.2, so between them
    /// the fire keeps whatever state it already had.
    /// </summary>
    protected const float MIN_SMOKE_SHOW_RATIO = 0.4f;
    protected const float MIN_FIRE_SHOW_RATIO = 0.8f;
    protected const float MIN_FIRE_HIDE_RATIO = 0.2f;
    protected const float OFFSET_Y = 75f;
    protected const float EXPLOSION_OFFSET_Y = 35f;
    /// <summary>
    /// Absolute localScale target for the explosion tween; it is not multiplied by m_InitialScale.
    /// </summary>
    public static readonly Vector3 MAX_EXPLOSION_SCALE = new Vector3(1.4f, 1.4f, 1.4f);
    protected const float FIRE_EXPLOSION_TIME = 0.1f;
    protected const float DELAY_BEFORE_SPREADING = 2f;

    #endregion

    #region Members

    /// <summary>
    /// Invoked once for each neighbour that SpreadFire ignites, and again on every frame the ratio
    /// stays at 1, so subscribers can receive many calls.
    /// </summary>
    public FireSpreadDelegate m_OnfireSpread;

    [SerializeField]
    protected bool m_IsSpreadable;

    [SerializeField]
    protected LandanoAnimatedSprite m_FireAnimation;

    [SerializeField]
    protected ParticleSystem m_SmokeParticle;

    /// <summary>
    /// Links are one-way: listing another spot here does not make that spot list this one.
    /// </summary>
    [SerializeField]
    protected List<FireSpot> m_AdjacentFireSpots = new List<FireSpot>();

    /// <summary>
    /// Stays false during the explosion tweens so that UpdateScale does not overwrite the tweened
    /// scale; only SetFireStarted sets it.
    /// </summary>
    protected bool m_FireStarted = false;
    protected Vector3 m_InitialScale;
    protected float m_InitialPositionY = 0f;

    /// <summary>
    /// Guards ShowMaxIntensity so the explosion plays once per rise past 0.8; HideFire clears it.
    /// </summary>
    protected bool m_MaxFireReached;

    [SerializeField]
    protected float m_DownScaleOffestY = 75f;

    [SerializeField]
    protected List<AudioClip> m_FireExplosionSFXs = new List<AudioClip>();

    #endregion



    #region Unity Methods
    public override void Start()
    {
        base.Start();
        if (m_FireAnimation != null)
        {
            // Scale and world y are captured before HideFire runs, and every later resize and the
            // explosion return to these values.
            m_InitialScale = m_FireAnimation.transform.localScale;
            m_InitialPositionY = m_FireAnimation.transform.position.y;
        }
        HideFire();
    }

    public virtual void OnDestroy()
    {
        // Stops the manager's looping sounds as a whole, not just this spot's; the IsInstanceNull
        // guard keeps a missing manager from being touched.
        if(!AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.StopAllLoopingSFX();
        }
    }

    #endregion

    #region Methods

    #region Intensity


    protected override void UpdateIntensityLevel()
    {
        base.UpdateIntensityLevel();
        // Only acts while this spot is falling and not yet out; qualifying neighbours are told to
        // decrease with no delay.
        if (!m_IntensityIncreasing && m_IntensityRatio != 0 && m_IsSpreadable)
        {
            DecreasingAdjacent();
        }

        // Exact equality works because UpdateRatio clamps the ratio to 1.
        if (m_IntensityRatio == 1)
        {
            SpreadFire();
        }

        if (m_FireStarted)
        {
            UpdateScale();
        }
    }

    /// <summary>
    /// Check if any of the adjacent FireSpots are still on fire
    /// </summary>
    /// <returns> True if none of the adjacents firespot is on fire. </returns>
    protected virtual bool IsNoAdjacentFireSpotOnFire()
    {
        // An empty list returns true. Only an exact 1 counts as on fire, so a neighbour at 0.95
        // does not block.
        foreach (FireSpot fireSpot in m_AdjacentFireSpots)
        {
            if (fireSpot.IntensityRatio == 1f)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Decreasing the adjacent FireSpots when fully extinguised
    /// </summary>
    protected virtual void DecreasingAdjacent()
    {
        foreach (FireSpot fireSpot in m_AdjacentFireSpots)
        {
            // Calls the parameterless DecreasingIntensity, which switches the neighbour to
            // decreasing at once, unlike the delayed public overload. A neighbour whose own
            // neighbours include one at ratio 1 is left alone.
            if (fireSpot.IntensityRatio < MIN_FIRE_SHOW_RATIO && fireSpot.IsNoAdjacentFireSpotOnFire() && m_IsSpreadable)
            {
                fireSpot.DecreasingIntensity();
            }
        }
    }

    /// <summary>
    /// Start the fire on the adjacent FireSpots
    /// </summary>
    protected virtual void SpreadFire()
    {
        foreach (FireSpot fireSpot in m_AdjacentFireSpots)
        {
            // && binds tighter than ||, so for a spreadable spot every neighbour is forced to
            // increase whatever its ratio; otherwise only neighbours at 0 that never started are
            // lit. force=true lets a spot at 0 begin rising.
            if (fireSpot.IntensityRatio == 0 && !fireSpot.m_IntensityStart || m_IsSpreadable)
            {
                fireSpot.IncreasingIntensity(true);
                if (m_OnfireSpread != null)
                {
                    m_OnfireSpread();
                }
            }
        }
    }

    #endregion



    #region Visual

    protected override void UpdateVisual()
    {
        base.UpdateVisual();

        if (m_IntensityRatio >= MIN_FIRE_SHOW_RATIO && !m_MaxFireReached)
        {
            ShowMaxIntensity();
        }

        if (m_IntensityRatio >= MIN_SMOKE_SHOW_RATIO)
        {
            StartSmokeParticle();
        }
        
        // Checked last, so in any frame with a ratio at or below 0.2 hiding wins.
        if (m_IntensityRatio <= MIN_FIRE_HIDE_RATIO)
        {
            HideFire();
            HideSmokeParticle();
        }
    }

    protected virtual void UpdateScale()
    {
        if (m_FireAnimation != null)
        {
            Vector3 scaleFactor = m_InitialScale;
            // Scale grows linearly with the ratio; for example, 0.5 gives half the initial scale.
            scaleFactor = m_InitialScale * IntensityRatio;

            m_FireAnimation.transform.localScale = scaleFactor;

            Vector3 currentFireAnimPosition = m_FireAnimation.transform.position;
            // Lowers the sprite by the unfilled share of the offset, so a smaller flame sits
            // lower; at ratio 1 it sits exactly at m_InitialPositionY.
            m_FireAnimation.transform.position = new Vector3(currentFireAnimPosition.x, m_InitialPositionY - (m_DownScaleOffestY - m_DownScaleOffestY * IntensityRatio), currentFireAnimPosition.z);
        }
    }
    #endregion

    #region Fire

    protected virtual void ShowMaxIntensity()
    {
        m_MaxFireReached = true;
        // If the animation is missing or already playing, the explosion is skipped and per-frame
        // scaling begins at once.
        if (m_FireAnimation != null && !m_FireAnimation.IsPlaying)
        {
            m_FireAnimation.gameObject.SetActive(true);
            m_FireAnimation.Play(0, false);

            // Reset before tweening so the explosion starts from full initial size at the recorded
            // height, even if UpdateScale had shrunk it.
            m_FireAnimation.transform.localScale = m_InitialScale;
            Vector3 currentFireAnimPosition = m_FireAnimation.transform.position;
            m_FireAnimation.transform.position = new Vector3(currentFireAnimPosition.x, m_InitialPositionY, currentFireAnimPosition.z);
            ScaleUpFireExplosion();
            SetUpExplosionOffset();
        }
        else
        {
            SetFireStarted();
        }

        // The sound plays on every crossing of 0.8, whether or not the explosion animation ran.
        PlayExplosionSFX();
    }

    protected virtual void PlayExplosionSFX()
    {
        // ToArray copies the list on each call.
        if (m_FireExplosionSFXs.Count > 0)
            AudioManager.Instance.PlayRandomSFX(m_FireExplosionSFXs.ToArray());
    }

    protected virtual void ScaleUpFireExplosion()
    {
        Hashtable hTable = new Hashtable();
        hTable.Add("scale", MAX_EXPLOSION_SCALE);
        hTable.Add("time", FIRE_EXPLOSION_TIME);
        hTable.Add("oncompletetarget", gameObject);
        // iTween calls this method by name on this object when the 0.1 s scale-up ends, so
        // renaming ScaleDownFireExplosion breaks the chain; the same holds for SetFireStarted and
        // SetDownExplosionOffset.
        hTable.Add("oncomplete", "ScaleDownFireExplosion");
        hTable.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(m_FireAnimation.gameObject, hTable);
    }

    protected virtual void ScaleDownFireExplosion()
    {
        Hashtable hTable = new Hashtable();
        hTable.Add("scale", m_InitialScale);
        hTable.Add("time", FIRE_EXPLOSION_TIME);
        hTable.Add("oncompletetarget", gameObject);
        // The whole explosion (0.1 s up, 0.1 s down) completes before per-frame scaling begins.
        hTable.Add("oncomplete", "SetFireStarted");
        hTable.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(m_FireAnimation.gameObject, hTable);
    }

    /// <summary>
    /// ANimation position offset only for the first sprite of the animation
    /// </summary>
    public virtual void SetUpExplosionOffset()
    {
        Vector3 currentFireAnimatPosition = m_FireAnimation.transform.position;
        // Runs alongside the scale tween: it lifts the sprite 35 units above its recorded y for
        // 0.1 s, then SetDownExplosionOffset brings it back.
        currentFireAnimatPosition = new Vector3(currentFireAnimatPosition.x, m_InitialPositionY + EXPLOSION_OFFSET_Y, currentFireAnimatPosition.z);

        Hashtable hTable = new Hashtable();
        hTable.Add("position", currentFireAnimatPosition);
        hTable.Add("time", FIRE_EXPLOSION_TIME);
        hTable.Add("oncompletetarget", gameObject);
        hTable.Add("oncomplete", "SetDownExplosionOffset");
        hTable.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(m_FireAnimation.gameObject, hTable);
    }


    public virtual void SetDownExplosionOffset()
    {
        Vector3 currentFireAnimatPosition = m_FireAnimation.transform.position;
        currentFireAnimatPosition = new Vector3(currentFireAnimatPosition.x, m_InitialPositionY, currentFireAnimatPosition.z);

        Hashtable hTable = new Hashtable();
        hTable.Add("position", currentFireAnimatPosition);
        hTable.Add("time", FIRE_EXPLOSION_TIME);
        hTable.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(m_FireAnimation.gameObject, hTable);
    }

    public virtual void SetFireStarted()
    {
        m_FireStarted = true;
    }

    protected virtual void HideFire()
    {
        if (m_FireAnimation != null)
        {
            m_FireAnimation.gameObject.SetActive(false);
            m_FireAnimation.Stop();
        }

        // Clearing this lets the explosion replay the next time the ratio climbs to 0.8.
        m_MaxFireReached = false;
    }
    #endregion

    #region Smoke

    protected virtual void StartSmokeParticle()
    {
        // Skips when the smoke is already playing, so Play is not restarted on every frame above
        // 0.4, and also skips when the smoke object is inactive.
        if (m_SmokeParticle != null && !m_SmokeParticle.isPlaying && m_SmokeParticle.gameObject.activeSelf)
        {
            m_SmokeParticle.Play();
        }
    }

    protected virtual void HideSmokeParticle()
    {
        if (m_SmokeParticle != null && m_SmokeParticle.gameObject.activeSelf)
        {
            m_SmokeParticle.Stop();
        }
    }

    #endregion

    #endregion

    /// <summary>
    /// The base handler runs first; then fire and smoke are hidden, whatever state the ratio
    /// thresholds had left them in.
    /// </summary>
    protected override void OnIntensityReachLevel0()
    {
        base.OnIntensityReachLevel0();
        HideSmokeParticle();
        HideFire();
    }
}
