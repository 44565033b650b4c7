/*
 * Base class for per-object behaviours. StartBehaviour and StopBehaviour toggle IsEnable, which
 * the normal state checks before calling UpdateBehaviour on each update.
 */
using UnityEngine;

public class HookableObjectBehaviour : MonoBehaviour
{
    #region Variables
    protected bool m_IsEnable = false;
    public bool IsEnable
    {
        get { return m_IsEnable; }
    }
    #endregion

    #region Publics and Internals

    public virtual void StartBehaviour()
    {
        m_IsEnable = true;
    }

    public virtual void UpdateBehaviour()
    {
        // Does nothing
    }

    public virtual void StopBehaviour()
    {
        m_IsEnable = false;
    }

    #endregion
}
