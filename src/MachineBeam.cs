/*
 * Animates a lightning beam from m_MachineTip up to m_BeamEnd in phases driven by two reusable
 * timers. The phases are an optional delay, a 0.15 second grow, a 2 second hold with particles and
 * a 0.3 second recede, after which the renderers are hidden and the Shoot callback runs once.
 * Growing and receding move the shader's top and bottom heights between the tip and end heights
 * using the reveal timer's Ratio. The timers' callbacks are swapped between phases, so Shoot
 * reassigns them before each shot.
 */
using System;

using UnityEngine;


public class MachineBeam : MonoBehaviour
{
    protected const string CLIP_HEIGHT_SHADER = "Landano Studios/Clip Height";
    protected const string WAVY_BASE_SHADER = "Landano Studios/Unlit Transparent";

    protected const float m_TimeToReveal = 0.15f;
    protected const float m_BeamingTime = 2f;
    protected const float m_TileOffsetYSpeed = 5f;


    [SerializeField]
    protected Renderer m_WavyLightning = null;

    [SerializeField]
    protected Renderer m_StraightLightning = null;

    [SerializeField]
    protected Renderer m_StraightLightningGlow = null;

    [SerializeField]
    protected Transform m_MachineTip = null;

    [SerializeField]
    protected Transform m_BeamEnd = null;

    [SerializeField]
    protected ParticleSystem m_Nuclear = null;


    /// <summary>
    /// While this is true, Update scrolls the wavy texture upward; it stays true through the grow
    /// and hold phases.
    /// </summary>
    protected bool m_IsBeamActive = false;
    protected Action m_OnBeamingFinished = null;

    protected Timer m_DelayTimer = new Timer(0f);
    protected Timer m_BeamRevealTimer = new Timer(0f);


    // Game cycle
    protected void Start()
    {
        // Init
        m_DelayTimer.IsHandlingPauseManager = true;
        m_DelayTimer.m_OnDone = OnDelayTimerDone;

        m_BeamRevealTimer.IsHandlingPauseManager = true;
        m_BeamRevealTimer.m_OnDone = OnBeamTimerDone;
        m_BeamRevealTimer.m_OnUpdate = OnBeamTimerUpdate;

        m_StraightLightning.gameObject.SetActive(false);
        m_StraightLightningGlow.gameObject.SetActive(false);
        m_StraightLightning.material.shader = Shader.Find(CLIP_HEIGHT_SHADER);
        m_StraightLightningGlow.material.shader = Shader.Find(CLIP_HEIGHT_SHADER);

        m_WavyLightning.gameObject.SetActive(false);
        m_WavyLightning.material.shader = Shader.Find(CLIP_HEIGHT_SHADER);
    }

    protected void Update()
    {
        // Do not update if game paused
        if (PauseManager.Instance.IsPaused)
        {
            // The timers are flagged with IsHandlingPauseManager in Start; this return also stops
            // the texture scroll while the game is paused.
            return;
        }

        // Update timer
        m_BeamRevealTimer.Update();
        m_DelayTimer.Update();

        if (m_IsBeamActive)
        {
            // The y offset grows by 5 per second, so a 0.02 second frame adds 0.1. Only the y
            // component moves.
            m_WavyLightning.material.mainTextureOffset = new Vector2(m_WavyLightning.material.mainTextureOffset.x, m_WavyLightning.material.mainTextureOffset.y + m_TileOffsetYSpeed * Time.deltaTime);
        }
    }


    // Public Interface
    public void Shoot(float delay, Action onBeamingFinished)
    {
        m_OnBeamingFinished = onBeamingFinished;

        // Restore the reveal callbacks replaced by a previous shot
        m_DelayTimer.m_OnDone = OnDelayTimerDone;
        m_BeamRevealTimer.m_OnDone = OnBeamTimerDone;
        m_BeamRevealTimer.m_OnUpdate = OnBeamTimerUpdate;

        // Init transparency values
        m_StraightLightning.material.SetFloat("_PositionBottom", m_MachineTip.position.y);
        // Top and bottom of all three renderers start equal at the tip height, and the grow phase
        // then raises only the top.
        m_StraightLightning.material.SetFloat("_PositionTop", m_MachineTip.position.y);
        m_StraightLightningGlow.material.SetFloat("_PositionBottom", m_MachineTip.position.y);
        m_StraightLightningGlow.material.SetFloat("_PositionTop", m_MachineTip.position.y);
        m_WavyLightning.material.SetFloat("_PositionBottom", m_MachineTip.position.y);
        m_WavyLightning.material.SetFloat("_PositionTop", m_MachineTip.position.y);

        // A delay of zero or less skips the delay timer and starts the grow phase within this same
        // call.
        if (delay > 0f)
        {
            m_DelayTimer.Start(delay);
        }
        else
        {
            OnDelayTimerDone();
        }
    }


    // Beam
    private void OnDelayTimerDone()
    {
        // Start revealing the beam
        m_BeamRevealTimer.Start(m_TimeToReveal);

        m_StraightLightning.gameObject.SetActive(true);
        m_StraightLightningGlow.gameObject.SetActive(true);
        m_WavyLightning.gameObject.SetActive(true);
        m_IsBeamActive = true;
    }

    private void OnBeamingTimerDone()
    {
        m_IsBeamActive = false;

        // The wavy renderer used the plain transparent shader during the hold, so the clip shader
        // and the full tip-to-end range are restored before receding.
        m_WavyLightning.material.shader = Shader.Find(CLIP_HEIGHT_SHADER);
        m_WavyLightning.material.SetFloat("_PositionTop", m_BeamEnd.position.y);
        m_WavyLightning.material.SetFloat("_PositionBottom", m_MachineTip.position.y);

        // The reveal timer is reused for the recede with its callbacks swapped out, and Shoot puts
        // the grow callbacks back.
        m_BeamRevealTimer.Start(0.3f);
        m_BeamRevealTimer.m_OnUpdate = OnBeamReceding;
        m_BeamRevealTimer.m_OnDone = OnBeamReceded;
    }

    private void OnBeamReceding()
    {
        // Mirrors the grow by raising the bottom from the tip toward the end. For example, tip y
        // 1, end y 5 and Ratio 0.5 give a bottom of 3.
        m_StraightLightning.material.SetFloat("_PositionBottom", m_MachineTip.position.y + m_BeamRevealTimer.Ratio * (m_BeamEnd.position.y - m_MachineTip.position.y));
        m_StraightLightningGlow.material.SetFloat("_PositionBottom", m_MachineTip.position.y + m_BeamRevealTimer.Ratio * (m_BeamEnd.position.y - m_MachineTip.position.y));
        m_WavyLightning.material.SetFloat("_PositionBottom", m_MachineTip.position.y + m_BeamRevealTimer.Ratio * (m_BeamEnd.position.y - m_MachineTip.position.y));
    }

    private void OnBeamReceded()
    {
        m_StraightLightning.gameObject.SetActive(false);
        m_StraightLightningGlow.gameObject.SetActive(false);
        m_WavyLightning.gameObject.SetActive(false);

        // Disaster finished, trigger OnDone
        if (m_OnBeamingFinished != null)
        {
            // The callback is cleared after the call so it fires only once per Shoot.
            m_OnBeamingFinished();
            m_OnBeamingFinished = null;
        }
    }

    private void OnBeamTimerUpdate()
    {
        // With Ratio 0 the top sits at the tip, and with Ratio 1 it sits at the beam end. For
        // example, tip y 1, end y 5 and Ratio 0.25 give a top of 2.
        m_StraightLightning.material.SetFloat("_PositionTop", m_MachineTip.position.y + m_BeamRevealTimer.Ratio * (m_BeamEnd.position.y - m_MachineTip.position.y));
        m_StraightLightningGlow.material.SetFloat("_PositionTop", m_MachineTip.position.y + m_BeamRevealTimer.Ratio * (m_BeamEnd.position.y - m_MachineTip.position.y));
        m_WavyLightning.material.SetFloat("_PositionTop", m_MachineTip.position.y + m_BeamRevealTimer.Ratio * (m_BeamEnd.position.y - m_MachineTip.position.y));
    }

    private void OnBeamTimerDone()
    {
        // Begin the beaming
        m_IsBeamActive = true;

        // Sets the exact end height, whatever Ratio the last update saw.
        m_StraightLightning.material.SetFloat("_PositionTop", m_BeamEnd.position.y);
        m_StraightLightningGlow.material.SetFloat("_PositionTop", m_BeamEnd.position.y);
        m_WavyLightning.material.SetFloat("_PositionTop", m_BeamEnd.position.y);

        m_WavyLightning.material.shader = Shader.Find(WAVY_BASE_SHADER);

        // The delay timer is reused to time the 2 second hold, which ends in OnBeamingTimerDone.
        m_DelayTimer.m_OnDone = OnBeamingTimerDone;
        m_DelayTimer.Start(m_BeamingTime);

        m_Nuclear.Play();
    }
}
