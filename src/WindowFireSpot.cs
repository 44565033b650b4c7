/*
 * Drives a window's fire look from the intensity kept by FireSpot: the current window sprite's
 * alpha follows the intensity ratio, and at maximum intensity the window switches to broken
 * variants when they are assigned.
 */
using UnityEngine;

public class WindowFireSpot : FireSpot
{
    [SerializeField]
    protected LandanoSprite m_WindowGlow;

    [SerializeField]
    protected LandanoSprite m_WindowBroken;

    [SerializeField]
    protected LandanoSprite m_WindowBrokenGlow;

    [SerializeField]
    protected DynamicFire m_DynamicFire;

    [SerializeField]
    protected bool m_UseDynamicFire;

    protected LandanoSprite m_CurrentWindow;

	public override void Start()
	{
		base.Start();
        // m_WindowGlow is required and starts as the sprite whose alpha tracks intensity; the
        // broken variants are optional.
        m_WindowGlow.gameObject.SetActive(true);
        if (m_WindowBroken != null)
        {
            m_WindowBroken.gameObject.SetActive(false);
        }
        if (m_WindowBrokenGlow != null)
        {
            m_WindowBrokenGlow.gameObject.SetActive(false);
        }
        m_CurrentWindow = m_WindowGlow;
	}

    protected override void UpdateVisual()
    {
        base.UpdateVisual();
        IncreaseGlowIntensity();
        if (m_UseDynamicFire && m_DynamicFire != null)
        {
            m_DynamicFire.Ratio = m_IntensityRatio;
        }
    }

    protected override void ShowMaxIntensity()
    {
        base.ShowMaxIntensity();
        if (m_WindowBroken != null)
        {
            m_WindowBroken.gameObject.SetActive(true);
        }
        // Only when a broken glow exists does the plain glow hide and alpha tracking move to it;
        // otherwise the plain glow keeps following intensity.
        if (m_WindowBrokenGlow != null)
        {
            m_WindowGlow.gameObject.SetActive(false);
            m_WindowBrokenGlow.gameObject.SetActive(true);
            m_CurrentWindow = m_WindowBrokenGlow;
        }
    }

    protected virtual void IncreaseGlowIntensity()
    {
        // Clamp01 keeps alpha within 0 to 1, so a ratio of 1.3 gives 1.
        m_CurrentWindow.Alpha = Mathf.Clamp01(IntensityRatio / 1f);
    }   
}
