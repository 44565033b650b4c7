/*
 * Runs a meteor obstacle whose warning is a falling meteor rather than an immediate alert. Init
 * shortens the fall as the race progresses, then Fall tweens the meteor and its shadow between
 * serialized start and end transforms while a fly-by loop and the camera filter play. When the
 * meteor's tween completes, OnMeteorFallen shakes the camera, places and fires the flash lights,
 * and swaps the loop for explosion and alert sounds. It then turns on position checks and starts
 * the inherited flash timer, whose cycle later reveals the obstacle. Because Init does not call
 * the base Init, these steps wait until landing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeteorRaceObstacle : RaceObstacle
{
    /// <summary>
    /// Full fall duration in seconds, used when the completion ratio is zero.
    /// </summary>
    protected const float FALLING_MOVEMENT_TIME = 2.0f;

    [SerializeField]
    protected GameObject m_FallingMeteor;
    [SerializeField]
    protected Transform m_FallingMeteorStart;
    [SerializeField]
    protected Transform m_FallingMeteorEnd;

    [SerializeField]
    protected GameObject m_FallingMeteorShadow;
    [SerializeField]
    protected Transform m_FallingMeteorShadowStart;
    [SerializeField]
    protected Transform m_FallingMeteorShadowEnd;

    [SerializeField]
    protected GameObject m_MeteorFlashContainer;
    [SerializeField]
    protected List<FlickeringLightSource> m_MeteorFlash;

    [SerializeField]
    protected ParticleSystem m_MeteorSmoke;

    /// <summary>
    /// Fall duration for this obstacle, shortened by Init from the completion ratio.
    /// </summary>
    private float m_CurrentFallingTime = FALLING_MOVEMENT_TIME;

    /// <summary>
    /// The flash container goes at the lane's HintAnchor plus one of these offsets, chosen by the
    /// sign of the anchor's y in OnMeteorFallen.
    /// </summary>
    protected readonly Vector3 LOW_FLASH_OFFSET = new Vector3(180, 0, 0);
    protected readonly Vector3 HIGH_FLASH_OFFSET = new Vector3(150, 0, 0);

    /// <summary>
    /// Stops the fly-by loop in case the obstacle is destroyed while the meteor is still falling.
    /// </summary>
    private void OnDestroy()
    {
        if (!AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.StopLoopingSFX("TRBGRH_CR_CometFliesBy_LOOP");
        }
    }

    /// <summary>
    /// Example: ratio 0.2 gives 2 - 0.4 = 1.6 s, ratio 0.5 gives 1.0 s which is clamped up to 1.25
    /// s, and ratio 0 keeps the full 2 s.
    /// </summary>
    public override void Init(Lane lane, float completionRatio = 0.0f)
    {
        m_CurrentFallingTime = FALLING_MOVEMENT_TIME - (completionRatio * FALLING_MOVEMENT_TIME);
        m_CurrentFallingTime = Mathf.Clamp(m_CurrentFallingTime, 1.25f, FALLING_MOVEMENT_TIME);

        // The collider and lane are set here because the base Init, which would also do it, is not
        // called.
        m_BoxCollider = GetComponent<BoxCollider>();
        m_Lane = lane;

        UpdateNumberOfFlash(completionRatio);

        Fall();
    }

    public virtual void Fall()
    {
        AudioManager.Instance.PlayLoopingSFX("TRBGRH_CR_CometFliesBy_LOOP", "TRBGRH_CR_CometFliesBy_START", "TRBGRH_CR_CometFliesBy_LOOP", "TRBGRH_CR_CometFliesBy_END");

        // The camera filter animates over the same duration as the meteor's fall.
        MiniGameCameraHandler.Instance.AnimateCameraFilter(m_CurrentFallingTime, false);

        m_FallingMeteor.transform.position = m_FallingMeteorStart.position;

        // iTween invokes the oncomplete and onupdate callbacks by method name on this gameObject,
        // so renaming OnMeteorFallen or OnItweenUpdate silently stops them.
        Hashtable ht = new Hashtable();
        ht.Add("position", m_FallingMeteorEnd.position);
        ht.Add("time", m_CurrentFallingTime);
        ht.Add("easetype", iTween.EaseType.linear);
        ht.Add("oncomplete", "OnMeteorFallen");
        ht.Add("onupdate", "OnItweenUpdate");
        ht.Add("onupdatetarget", gameObject);
        ht.Add("oncompletetarget", gameObject);

        iTween.MoveTo(m_FallingMeteor.gameObject, ht);

        m_FallingMeteorShadow.transform.position = m_FallingMeteorShadowStart.position;

        // The shadow tween always lasts the full FALLING_MOVEMENT_TIME and has no callbacks, so
        // with a 1.25 s fall the shadow is still moving when the meteor lands.
        Hashtable ht2 = new Hashtable();
        ht2.Add("position", m_FallingMeteorShadowEnd.position);
        ht2.Add("time", FALLING_MOVEMENT_TIME);
        ht2.Add("easetype", iTween.EaseType.linear);

        iTween.MoveTo(m_FallingMeteorShadow.gameObject, ht2);
    }

    /// <summary>
    /// Runs on every tween step, starting the smoke once and keeping it on the meteor at a fixed z
    /// offset of -16.
    /// </summary>
    protected void OnItweenUpdate()
    {
        if (m_FallingMeteor.activeSelf)
        {
            if (!m_MeteorSmoke.isPlaying)
            {
                m_MeteorSmoke.Play();
            }
            m_MeteorSmoke.transform.position = m_FallingMeteor.transform.position + new Vector3(0, 0, -16);
        }
    }

    protected virtual void OnMeteorFallen()
    {
        // Null-checked here, although Fall uses the camera handler without a check.
        if (MiniGameCameraHandler.Instance != null)
        {
            MiniGameCameraHandler.Instance.ShakeCamera(1.0f);
        }

        if (m_MeteorFlash != null)
        {
            // Anchors at or above y = 0 use HIGH_FLASH_OFFSET (x + 150); anchors below zero use
            // LOW_FLASH_OFFSET (x + 180).
            if (m_Lane.HintAnchor.y >= 0)
            {
                m_MeteorFlashContainer.transform.position = m_Lane.HintAnchor + HIGH_FLASH_OFFSET;
            }
            else
            {
                m_MeteorFlashContainer.transform.position = m_Lane.HintAnchor + LOW_FLASH_OFFSET;
            }

            foreach (FlickeringLightSource flash in m_MeteorFlash)
            {
                flash.Animate();
            }
        }

        AudioManager.Instance.StopLoopingSFX("TRBGRH_CR_CometFliesBy_LOOP");
        AudioManager.Instance.PlaySFX("TRBGRH_CR_CometExplodes");
        AudioManager.Instance.PlaySFX(m_AlertSFX);

        // From this point the spawner's pass check can score this obstacle as dodged or hit.
        m_CheckPosition = true;

        m_MeteorSmoke.Stop();

        // Hiding the meteor also makes OnItweenUpdate stop moving the smoke; the shadow is hidden
        // even if its longer tween is still running.
        m_FallingMeteor.SetActive(false);
        m_FallingMeteorShadow.SetActive(false);

        // Starts the inherited hint flash cycle, which ends by showing the sprites, enabling the
        // MovingObject and enabling the bullet time zone.
        m_FlashTimer.Start();
    }
}
