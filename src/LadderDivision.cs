/*
 * One ladder segment with Top and Bottom anchors and a slot for the human riding it.
 * LadderController parents mounted humans to the top division's Top and moves them toward the
 * bottom division's Bottom.
 */
using UnityEngine;
using Kalagaan;
using RescueBots.Heatwave;

public class LadderDivision : MonoBehaviour
{
    #region Members

    [SerializeField] protected Transform m_Top = null;
    [SerializeField] protected Transform m_Bottom = null;

    protected HumanContext m_MountedHuman = default(HumanContext);

    public Transform Top
    {
        get { return m_Top; }
    }
    
    public Transform Bottom
    {
        get { return m_Bottom; }
    }

    /// <summary>
    /// Straight-line distance between the two anchors, not only the vertical difference.
    /// </summary>
    public float LadderDivisionHeight
    {
        get { return Vector3.Distance(m_Top.position, m_Bottom.position); }
    }

    /// <summary>
    /// Public Human.
    /// </summary>
    /// <value>The human.</value>
    public HumanContext MountedHuman
    {
        get { return m_MountedHuman; }
        set { m_MountedHuman = value; }
    }
    #endregion
}
