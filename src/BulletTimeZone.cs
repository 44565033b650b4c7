/*
 * Keeps the serialized collider disabled from Start until InitBulletTimeZone switches it on.
 */
using UnityEngine;

public class BulletTimeZone : MonoBehaviour
{
    [SerializeField]
    protected Collider m_Collider;

    protected virtual void Start()
    {
        m_Collider.enabled = false;
    }

    public virtual void InitBulletTimeZone()
    {
        m_Collider.enabled = true;
    }
}
