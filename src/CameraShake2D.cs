/*
 * Shakes the object's local position around a stored rest position, driven by a trauma level that
 * each StartShake call raises by one. Update turns trauma times amplitude into a random offset on
 * the chosen axes, can ease toward it, and lowers trauma at the Recovery rate. While a Duration
 * remains, trauma is held at one or above. Once trauma reaches zero, the object snaps back to rest
 * and IsRunning turns false.
 */
using System;

using UnityEngine;

public class CameraShake2D : MonoBehaviour
{
    /// <summary>
    /// Floor for trauma while Duration remains. Once Duration has run out, the Clamp01 decay also
    /// makes this the ceiling.
    /// </summary>
    private const float INITIAL_TRAUMA_LEVEL = 1f;

    #region STRUCTS
    /// <summary>
    /// Settings handed to StartShake. Duration adds to any time still left; the other values
    /// replace the current ones.
    /// </summary>
    [Serializable]
    public class CameraShakeWrapper
    {
        [Header("Shake Modifiers")]
        public float                   Amplitude = 2f;
        public float                   Duration;
        public float                   Recovery = 1f;
        public float                   SmoothStep;
        public eShakeDimensions        ShakeDimensions;
        public bool                    ResetInitialPosition;
    }

    #endregion

    public enum eShakeDimensions
    {
        X_AND_Y,

        X_ONLY,
        Y_ONLY
    }

    private float                      m_SmoothStep = 0;
    private eShakeDimensions           m_ShakeDimensions;
    /// <summary>
    /// Scales the offset, and zero means idle. Each StartShake adds one, so two quick calls give a
    /// shake twice as wide.
    /// </summary>
    private float                      m_TraumaLevel = 0;
    private float                      m_Amplitude = 2f;
    private float                      m_Duration;
    private float                      m_Recovery = 1f;
    private bool                       m_IsRunning = false;
    /// <summary>
    /// Rest position that offsets are added to. It is set in Awake and whenever a wrapper asks for
    /// ResetInitialPosition.
    /// </summary>
    private Vector3                    m_InitialPosition = Vector3.zero;

    // Auxiliar
    private Vector2 m_TempTranslation = Vector2.zero;
    private Vector3 m_Position = Vector3.zero;

    public bool                        IsRunning => m_IsRunning;

    private void Awake()
    {
        m_InitialPosition = transform.localPosition;
    }

    private void Update()
    {
        if (m_TraumaLevel > 0)
        {
            switch (m_ShakeDimensions)
            {
                case eShakeDimensions.X_AND_Y:
                    // Offset is relative to m_InitialPosition, like the single-axis cases below.
                    m_TempTranslation = (Vector2)m_InitialPosition + UnityEngine.Random.insideUnitCircle * (m_TraumaLevel * m_Amplitude);
                    break;

                case eShakeDimensions.X_ONLY:
                    // Random.value lies in 0..1, so this axis moves only toward +x, by up to
                    // trauma × amplitude. Y_ONLY below does the same on +y.
                    m_TempTranslation.x = m_InitialPosition.x + (UnityEngine.Random.value * (m_TraumaLevel * m_Amplitude));
                    m_TempTranslation.y = m_InitialPosition.y;
                    break;

                case eShakeDimensions.Y_ONLY:
                    m_TempTranslation.x = m_InitialPosition.x;
                    m_TempTranslation.y = m_InitialPosition.y + (UnityEngine.Random.value * (m_TraumaLevel * m_Amplitude));
                    break;
            }

            // Lock z
            m_Position.x = m_TempTranslation.x;
            m_Position.y = m_TempTranslation.y;
            m_Position.z = m_InitialPosition.z;

            if (m_SmoothStep > 0)
            {
                // Moves a fraction of the gap each frame. For example, SmoothStep 10 at 60 fps
                // covers about a sixth of it, so larger values follow the jitter more closely.
                transform.localPosition = UnityEngine.Vector3.Lerp(transform.localPosition, m_Position, Time.deltaTime * m_SmoothStep);
            }

            else
            {
                transform.localPosition = m_Position;
            }

            // Duration time known, reduce trauma over time
            if (m_Duration > 0)
            {
                // While time remains, trauma above one decays but never drops below one, so the
                // shake stays at full amplitude until Duration reaches zero.
                m_Duration = Mathf.Max(m_Duration - UnityEngine.Time.deltaTime, 0);

                if (m_TraumaLevel > INITIAL_TRAUMA_LEVEL)
                {
                    m_TraumaLevel = Mathf.Max(INITIAL_TRAUMA_LEVEL, m_TraumaLevel - m_Recovery * UnityEngine.Time.deltaTime);
                }
            }
            else
            {
                // Clamp01 cuts any stacked trauma above one straight down to one. With Recovery 1,
                // trauma then takes about one second to reach zero.
                m_TraumaLevel = Mathf.Clamp01(m_TraumaLevel - m_Recovery * UnityEngine.Time.deltaTime);
            }
        }
        else
        {
            // Runs once after trauma reaches zero and returns the object to rest.
            if (m_IsRunning)
            {
                m_IsRunning = false;
                transform.localPosition = m_InitialPosition;
            }
        }
    }

    /// <summary>
    /// With a null argument the previous settings are kept and only trauma is added.
    /// </summary>
    public void StartShake(CameraShakeWrapper shakeValues = null)
    {
        if (shakeValues != null)
        {
            if (shakeValues.ResetInitialPosition)
            {
                m_InitialPosition = transform.localPosition;
            }

            m_Duration += shakeValues.Duration;
            m_Amplitude = shakeValues.Amplitude;
            m_Recovery = shakeValues.Recovery;
            m_SmoothStep = shakeValues.SmoothStep;
            
            m_ShakeDimensions = shakeValues.ShakeDimensions;
        }

        m_TraumaLevel++;
        m_IsRunning = true;
    }
    
    /// <summary>
    /// Moves the object to the rest position but leaves trauma as it is, so a shake in progress
    /// resumes on the next frame.
    /// </summary>
    public void Reset()
    {
        Reset(m_InitialPosition);
    }
    
    public void Reset(Vector3 position, bool updateInitialPos = false)
    {
        transform.localPosition = position;

        if (updateInitialPos)
        {
            m_InitialPosition = position;
        }
    }
}
