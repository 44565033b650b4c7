/*
 * Holds the heatwave robot's shared pieces for its states and for SprayController: the spray
 * particles, the aim target sprite, the animation, the show and hide anchors, and the looping
 * spray and walk sounds under the "Spray" and "Walk" keys. Init must run before Spray(Vector2),
 * because it caches the camera used for the screen-to-world conversion; SprayController calls it
 * from Initialize. Every state switch made through SetCurrentState is reported to m_OnStateChange.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeatwaveSprayContext : CommonContext
{
    #region Serialized Fields
    [SerializeField] protected LandanoSprite m_Target;
    [SerializeField] protected Animation m_Animation;
    [SerializeField] protected List<ParticleSystem> m_SprayParticles = new List<ParticleSystem>();
    [SerializeField] protected List<AudioClip> m_SpraySfxs = new List<AudioClip>();
    [SerializeField] protected AudioClip m_WalkingSFX;
    [SerializeField] protected Transform m_ShowPositonAnchor;
    [SerializeField] protected Transform m_HidePositonAnchor;
    #endregion

    #region Delegates
    public delegate void OnStateChange();
    #endregion

    #region Protected Fields
    /// <summary>
    /// Walking progress; the idle and payoff states reset it to zero when they begin.
    /// </summary>
    protected float m_WalkingFrame;
    #endregion

    #region Public Fields
    public OnStateChange m_OnStateChange;
    #endregion

    #region Private Fields
    private Camera m_Camera;
    #endregion

    #region Public Properties
    public LandanoSprite Target { get { return m_Target; } }
    public List<ParticleSystem> SprayParticles { get { return m_SprayParticles; } }
    public Animation HeatwaveAnimation { get { return m_Animation; } }
    public float WalkingFrame { get { return m_WalkingFrame; } set { m_WalkingFrame = value; } }
    public Transform ShowPositonAnchor { get { return m_ShowPositonAnchor; } }
    public Transform HidePositonAnchor { get { return m_HidePositonAnchor; } }
    #endregion


    #region Unity Methods
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Both stop calls go through AudioManager.Instance, so they are skipped when the audio
        // manager no longer exists during teardown.
        if (!AudioManager.IsInstanceNull)
        {
            StopSpaySfx();
            StopWalkSFX();
        }

    }
    #endregion

    #region Interface
    public override void Init()
    {
        base.Init();

        m_Camera = MiniGameCameraHandler.MainCamera;
        // The target sprite stays hidden until the next Spray call shows it.
        m_Target.gameObject.SetActive(false);
        StopSpray();
    }


    public override void SetCurrentState(string stateId)
    {
        base.SetCurrentState(stateId);

        if (m_OnStateChange != null)
        {
            m_OnStateChange();
        }
    }


    public virtual void PlaySpraySfx(float volume = 1.0f)
    {
        // The looping sound takes three clips, so nothing plays unless exactly three are assigned.
        if (m_SpraySfxs.Count == 3)
        {
            AudioManager.Instance.PlayLoopingSFX("Spray",  m_SpraySfxs[0], m_SpraySfxs[1], m_SpraySfxs[2], volume, false);
        }
    }


    public virtual void StopSpaySfx()
    {
        AudioManager.Instance.StopLoopingSFX("Spray", false);
    }


    public virtual void PlayWalkingSFX()
    {
        // Checking first keeps repeated calls from restarting the walk loop.
        if (!AudioManager.Instance.IsLoopingSFXPlaying("Walk"))
        { 
            AudioManager.Instance.PlayLoopingSFX("Walk", m_WalkingSFX, 1, true);
        }
    }


    public virtual void StopWalkSFX()
    {
        AudioManager.Instance.StopLoopingSFX("Walk", false);
    }


    public virtual void Spray(Vector2 screenPosition)
    {
        var worldPosition = m_Camera.ScreenToWorldPoint(screenPosition);
        Spray(worldPosition);
    }


    public virtual void Spray(Vector3 worldPosition)
    {
        // Z is flattened to 0 so the particles aim within the 2D plane.
        var pos = new Vector3(worldPosition.x, worldPosition.y, 0.0f);
        foreach (var c in SprayParticles)
        {
            c.transform.LookAt(pos);
            Vector3 vectorToTarget = (pos - c.transform.position).normalized;
            // Vector2.Angle is unsigned, 0 to 180 degrees, and the factor below is the negated
            // degrees-to-radians ratio; a target straight above the emitter gives 90 degrees and a
            // start rotation of about -1.571.
            float angle = Vector2.Angle(vectorToTarget, Vector3.right);
            var main = c.main;
            main.startRotation = -0.01745329251994329500f * angle;

            var emission = c.emission;
            emission.enabled = true;
        }


        if (m_Target != null)
        {
            Target.gameObject.SetActive(true);
        }
    }


    public virtual void StopSpray()
    {
        // Only emission is switched off, so particles already emitted live out their lifetime.
        for (int i = 0; i < SprayParticles.Count; ++i)
        {
            var emission = SprayParticles[i].emission;
            emission.enabled = false;
        }
    }
    #endregion
}
