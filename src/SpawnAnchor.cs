/*
 * Unity component holding a spawn point's availability flag, true until InitBlockedAnchor clears
 * it.
 */
using UnityEngine;

public class SpawnAnchor : MonoBehaviour
{
    public HumanContext AssignedHumanContext { get; set; }
    protected bool m_IsAvailable = true;
    public bool IsAvailable
    {
        get => m_IsAvailable;
        set => m_IsAvailable = value;
    }

    public virtual void InitBlockedAnchor()
    {
        this.IsAvailable = false;
    }

    /// <summary>
    /// Does nothing here; only subclass overrides give it behavior.
    /// </summary>
    public virtual void StartBlockedEvent() { }
}
