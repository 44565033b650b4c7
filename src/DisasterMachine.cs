/*
 * Plays a one-shot machine sequence: Reveal places the machine below its resting position and
 * bounces it up to m_MachineStartPosition. It then fires the MachineBeam, hands control back to
 * the caller's callback, sinks the machine and hides it. Each step is chained through iTween
 * oncomplete messages and the beam's callback, so the order is rise, beam, callback, sink,
 * deactivate. The sound timer starts with the rise and plays the machine effect once it runs out.
 */
using System;
using System.Collections;

using UnityEngine;


public class DisasterMachine : MonoBehaviour
{
    protected const string CLIP_HEIGHT_SHADER = "Landano Studios/Clip Height";
    protected const float REVEAL_TIME = 1f;

    [SerializeField]
    protected LandanoSprite m_MachineSprite = null;

    [SerializeField]
    protected GameObject m_MachineBottomAnchor = null;

    [SerializeField]
    protected MachineBeam m_MachineBeam = null;

    // Used to calculate heights
    [SerializeField]
    protected Transform m_TopMachinePosition = null;

    [SerializeField]
    protected Transform m_BottomMachinePosition = null;

    [SerializeField]
    protected Transform m_MachineTip = null;

    [SerializeField]
    protected Transform m_MachineStartPosition = null;


    protected Material m_MachineMaterial = null;
    protected Action m_OnSequenceFinished = null;

    protected Timer m_SFXTimer = new Timer(0.5f);


    // Game cycle
    protected virtual void Start()
    {
        // Init
        if (m_MachineSprite != null)
        {
            m_MachineMaterial = m_MachineSprite.GetComponent<Renderer>().material;
            // Reveal writes to this material, so it needs Start to have run first.
            m_MachineMaterial.shader = Shader.Find(CLIP_HEIGHT_SHADER);

            gameObject.SetActive(false);
        }

        // Sound timer setup
        m_SFXTimer.IsHandlingPauseManager = true;
        m_SFXTimer.m_OnDone = PlayMachineSound;
    }

    protected virtual void Update()
    {
        m_SFXTimer.Update();
    }

    // Public Interface
    public virtual void Reveal(Action onSequenceFinished)
    {
        m_OnSequenceFinished = onSequenceFinished;
        gameObject.SetActive(true);

        // Set positions
        m_MachineBottomAnchor.transform.position = m_MachineStartPosition.position - new Vector3(0f, (m_TopMachinePosition.position.y - m_BottomMachinePosition.position.y), 0f);
        // Both heights are read from the marker transforms on each Reveal, so markers that have
        // moved take effect on the next sequence.
        m_MachineMaterial.SetFloat("_PositionBottom", m_BottomMachinePosition.position.y);
        m_MachineMaterial.SetFloat("_PositionTop", m_TopMachinePosition.position.y);

        MoveToSurface();
    }


    // Move
    protected virtual void MoveToSurface()
    {
        // The 0.5 second sound timer matches the tween's 0.5 second delay, so the sound starts as
        // the rise begins.
        m_SFXTimer.Start();

        Hashtable param = new Hashtable();

        param.Add("position", m_MachineStartPosition.position);
        param.Add("easetype", iTween.EaseType.easeOutBounce);
        param.Add("time", 1f);
        param.Add("delay", 0.5f);
        // iTween sends this name as a message to the oncompletetarget object, so it must match the
        // method name exactly.
        param.Add("oncomplete", "OnMoveToSurface");
        param.Add("oncompletetarget", gameObject);

        iTween.MoveTo(m_MachineBottomAnchor.gameObject, param);
    }


    // Beam
    protected virtual void OnMoveToSurface()
    {
        m_MachineBeam.Shoot(0.5f, OnBeamingFinished);
    }


    // End
    protected virtual void OnBeamingFinished()
    {
        // Trigger event finished
        if (m_OnSequenceFinished != null)
        {
            // The caller is notified as soon as the beam finishes, before the sink starts, while
            // the machine is still above the surface.
            m_OnSequenceFinished();
        }

        // Now move back under sea
        MoveToUnderSea();
    }

    protected virtual void MoveToUnderSea()
    {
        Hashtable param = new Hashtable();

        // The machine's height is the gap between the top and bottom markers. For example, top at
        // y 2 and bottom at y -1 put the target 3 units below the start position, the same spot
        // Reveal places the anchor in before it rises.
        param.Add("position", m_MachineStartPosition.position - new Vector3(0f, (m_TopMachinePosition.position.y - m_BottomMachinePosition.position.y), 0f));
        param.Add("easetype", iTween.EaseType.easeInBounce);
        param.Add("time", 1f);
        param.Add("delay", 0.25f);
        param.Add("oncomplete", "OnMovedBackUnderSea");
        param.Add("oncompletetarget", gameObject);

        iTween.MoveTo(m_MachineBottomAnchor.gameObject, param);
    }

    protected void OnMovedBackUnderSea()
    {
        gameObject.SetActive(false);
    }


    // SFX
    protected virtual void PlayMachineSound()
    {
        AudioManager.Instance.PlaySFX("TRBGRH_Haz_WeatherMachine", false);
    }
}
