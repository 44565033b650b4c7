/*
 * Adds a CameraShake2D to the main camera and shakes it at random intervals. A single Timer
 * alternates between waiting and shaking by swapping its completion callback, from ShakeCamera to
 * OnShakeDone and back. Update advances the timer only while the game is unpaused. OnDestroy stops
 * the timer and removes the added component.
 */
using UnityEngine;

public class RandomizedCameraShake : MonoBehaviour
{
    [SerializeField]
    private float m_ShakeAmplitude = 2;

    [SerializeField]
    private MinMaxFloat m_ShakeDurationRange;
    [SerializeField]
    private MinMaxFloat m_TimeBetweenShakes;

    private CameraShake2D m_CameraShake;
    private CameraShake2D.CameraShakeWrapper m_CameraShakeValues;
    private Timer m_ShakeTimer;

    // Start is called before the first frame update
    void Start()
    {
        InitializeCameraShake();

        // The wait length is drawn once here. Later Start calls pass no duration.
        m_ShakeTimer = new Timer(Random.Range(m_TimeBetweenShakes.Min, m_TimeBetweenShakes.Max));
        m_ShakeTimer.m_OnDone = ShakeCamera;
        m_ShakeTimer.Start();
    }

    void Update()
    {
        if (!PauseManager.Instance.IsPaused)
        {
            if (m_ShakeTimer != null)
            {
                m_ShakeTimer.Update();
            }
        }
    }

    private void OnDestroy()
    {
        if (m_ShakeTimer != null)
        {
            m_ShakeTimer.Stop();
            m_ShakeTimer = null;
        }

        if (m_CameraShake != null)
        {
            m_CameraShake.Reset();
            // Resets and removes the component added in InitializeCameraShake, so the camera is
            // left without it.
            Destroy(m_CameraShake);
        }
    }

    private void InitializeCameraShake()
    {
        m_CameraShake = CameraManager.Instance.MainCamera.gameObject.AddComponent<CameraShake2D>();
        m_CameraShakeValues = new CameraShake2D.CameraShakeWrapper();
        // This duration is only a starting value. ShakeCamera sets a random duration before every
        // shake.
        m_CameraShakeValues.Duration = 0.35f;
        m_CameraShakeValues.Amplitude = m_ShakeAmplitude;
    }

    private void ShakeCamera()
    {
        if (m_CameraShake != null)
        {
            // Each shake gets its own random duration within the configured range.
            m_CameraShakeValues.Duration = Random.Range(m_ShakeDurationRange.Min, m_ShakeDurationRange.Max);
            m_CameraShake.StartShake(m_CameraShakeValues);

            // Switches the timer to the after-shake phase, and OnShakeDone switches it back,
            // keeping the loop going.
            m_ShakeTimer.m_OnDone = OnShakeDone;
            m_ShakeTimer.Start();
        }
    }

    private void OnShakeDone()
    {
        m_ShakeTimer.m_OnDone = ShakeCamera;
        m_ShakeTimer.Start();
    }
}
