using UnityEngine;

/// <summary>
/// The avalanche chasing the car in the avalanche race: it rolls from its start anchor toward its
/// end anchor once started, and back toward the start once reversed.
/// </summary>
public class Avalanche : MonoBehaviour
{
    private const string AVALANCHE_LOOP_ID = "AvalancheLoop";

    [SerializeField] protected Transform m_StartAnchor;
    [SerializeField] protected Transform m_EndAnchor;
    [SerializeField] protected float m_Speed = 100f;

    protected bool m_IsMoving;
    protected Transform m_Target;

    protected virtual void Update()
    {
        if (!m_IsMoving || PauseManager.Instance.IsPaused)
        {
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, m_Target.position, m_Speed * Time.deltaTime);
    }

    protected virtual void OnDestroy()
    {
        if (!AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.StopLoopingSFX(AVALANCHE_LOOP_ID, false);
        }
    }

    public void StartAvalanche()
    {
        m_Target = m_EndAnchor;
        m_IsMoving = true;
        AudioManager.Instance.PlayLoopingSFX(AVALANCHE_LOOP_ID, SFXConstants.TRBGRH_CR_Avalanche_LOOP);
    }

    public void ReverseAvalancheSpeed()
    {
        m_Target = m_StartAnchor;
        m_IsMoving = true;
    }

    public void StopAvalanche()
    {
        m_IsMoving = false;
        AudioManager.Instance.StopLoopingSFX(AVALANCHE_LOOP_ID);
    }
}
