/*
 * Holds the flobster's front and back animations. FaceCamera shows the front one, hides the back
 * one and points the local right axis along (1, -1, 0), a 45-degree downward tilt.
 */
using UnityEngine;

public class FlobsterContext : HookableObjectContext
{
    #region Variables
    [SerializeField]
    protected Animation m_FrontAnimation;
    public Animation FrontAnimation
    {
        get { return m_FrontAnimation; }
    }

    [SerializeField]
    protected Animation m_BackAnimation;
    public Animation BackAnimation
    {
        get { return m_BackAnimation; }
    }

    #endregion

    #region Publics and Internals
    public virtual void FaceCamera()
    {
        m_BackAnimation.gameObject.SetActive(false);
        m_FrontAnimation.gameObject.SetActive(true);

        transform.right = Vector3.right + Vector3.down;
    }
    #endregion
}
