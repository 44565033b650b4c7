/*
 * Tints this object back and forth between a main and an alternate colour with iTween, starting
 * each new leg from the tween's completion callback. The behaviour setting decides whether the
 * legs repeat forever, run there and back once, or stop after a single leg. Awake sets the main
 * colour and, when play on awake is set, starts the first leg.
 */
using UnityEngine;
using System.Collections;

public class FlickeringLightSource : MonoBehaviour
{
    public enum eBehaviour
    {
        MAIN_TO_ALTERNATE,
        PING_PONG,
        LOOP
    }

    [SerializeField]
    protected Color m_MainColor;
    [SerializeField]
    protected Color m_AlternateColor;
    [SerializeField]
    protected float m_Duration = 1.0f;
    [SerializeField]
    protected float m_RandomRange = 3.0f;
    [SerializeField]
    protected eBehaviour m_Behaviour = eBehaviour.LOOP;
    [SerializeField]
    protected Renderer m_Renderer;
    [SerializeField]
    protected bool m_PlayOnAwake = true;
    [SerializeField]
    protected bool m_DuplicateMaterial = true;

    private bool m_AnimateToAlternateColor = true;
    private int m_LoopCount;

    protected void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        if (m_DuplicateMaterial && m_Renderer != null)
        {
            // Gives this renderer its own copy of the material, so the tint set below lands on the
            // copy rather than on the assigned material.
            Material material = new Material(m_Renderer.material);
            m_Renderer.material = material;
        }

        m_AnimateToAlternateColor = true;

        if (m_Renderer != null)
        {
            m_Renderer.material.color = m_MainColor;
        }

        if (m_PlayOnAwake)
        {
            AnimateToColor();
        }
    }

    public void Animate()
    {
        m_LoopCount = 0;
        m_AnimateToAlternateColor = true;
        AnimateToColor();
    }

    protected void AnimateToColor()
    {
        Hashtable colorHash = new Hashtable();

        if (m_AnimateToAlternateColor)
        {
            colorHash.Add("color", m_AlternateColor);
        }
        else
        {
            colorHash.Add("color", m_MainColor);
        }

        // Each leg lasts the base duration plus a random extra; with the defaults, 1 + [0, 3]
        // gives a leg of 1 to 4 seconds.
        colorHash.Add("time", m_Duration + Random.Range(0, m_RandomRange));
        colorHash.Add("easetype", iTween.EaseType.linear);
        colorHash.Add("oncompletetarget", gameObject);
        colorHash.Add("oncomplete", "OnCompletion");

        // Toggled before the tween starts, so the next leg heads for the other colour.
        m_AnimateToAlternateColor = !m_AnimateToAlternateColor;

        iTween.ColorTo(gameObject, colorHash);
    }

    protected void OnCompletion()
    {
        // For PING_PONG the first completion makes the count 1 and tweens back to main, and the
        // second makes it 2 and stops. MAIN_TO_ALTERNATE never continues. Only Animate resets the
        // count.
        m_LoopCount++;

        if (m_Behaviour == eBehaviour.LOOP)
        {
            AnimateToColor();
        }
        else if (m_Behaviour == eBehaviour.PING_PONG && m_LoopCount < 2)
        {
            AnimateToColor();
        }
    }
}
