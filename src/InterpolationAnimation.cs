using UnityEngine;

/// <summary>
/// Base of the animations that interpolate over game time; they hold still while paused.
/// </summary>
public class InterpolationAnimation : MonoBehaviour
{
    protected bool m_IsPaused = false;

    public bool IsPaused { get { return m_IsPaused; } }

    public void Pause(bool isPaused)
    {
        m_IsPaused = isPaused;
    }
}
