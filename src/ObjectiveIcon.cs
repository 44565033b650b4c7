using UnityEngine;

/// <summary>
/// One objective of a ProgressionBar; a success lights it.
/// </summary>
public class ObjectiveIcon : MonoBehaviour
{
    [SerializeField] protected GameObject m_SucceedObject;
    [SerializeField] protected Animation m_Animation;

    public void ObjectiveSucceed()
    {
        if (m_SucceedObject != null)
        {
            m_SucceedObject.SetActive(true);
        }

        if (m_Animation != null)
        {
            m_Animation.Play();
        }
    }
}
