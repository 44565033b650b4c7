/*
 * On start, sets the playback speed of the clip named by the constant to the inspector value, so 1
 * plays it normally and 2 plays it twice as fast.
 */
using UnityEngine;

public class Conveyor : MonoBehaviour
{
    #region Variables

    protected const string CONVEYOR_ANIMATION_NAME = "Conveyor";

    [SerializeField]
    protected Animation m_Animation;

    [SerializeField]
    protected float m_AnimationSpeed = 1f;

    #endregion

    #region MonoBehaviour methods

    protected virtual void Start()
    {
        // Set the animation speed according to its design
        m_Animation[CONVEYOR_ANIMATION_NAME].speed = m_AnimationSpeed;
    }

    #endregion
}
