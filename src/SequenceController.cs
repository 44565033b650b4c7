using UnityEngine;

/// <summary>
/// Holds the scrolling sequence's units as children and the base speed the moving objects that
/// follow it take.
/// </summary>
public class SequenceController : SingletonComponent<SequenceController>
{
    [SerializeField] protected float m_BaseSpeed = 100.0f;

    public float BaseSpeed
    {
        get { return m_BaseSpeed; }
    }

    protected virtual void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }
}
