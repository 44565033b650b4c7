/*
 * When the outro begins, it reverses the avalanche's speed and shakes the camera. When it ends, it
 * stops the avalanche before the base outro finishes, and skips any missing avalanche or camera
 * handler.
 */
using UnityEngine;

public class AvalancheRaceOutro : RaceOutro
{
    [SerializeField] protected Avalanche m_Avalanche;

    public override void OnBegin()
    {
        base.OnBegin();

        if (m_Avalanche != null)
        {
            m_Avalanche.ReverseAvalancheSpeed();
        }

        if (MiniGameCameraHandler.Instance != null)
        {
            MiniGameCameraHandler.Instance.ShakeCamera(2f, 3f, false, null);
        }
    }

    public override void OnEnd()
    {
        if (m_Avalanche != null)
        {
            m_Avalanche.StopAvalanche();
        }
        base.OnEnd();
    }
}
