/*
 * A component that moves the object it's attached to along a sine wave in x, y, and z.
 */

using UnityEngine;

public class SinUpdate : MonoBehaviour
{
    private const float TWO_PI = 2 * Mathf.PI; // Constant 2 PI for calculations

    [SerializeField]
    private bool m_InitOnAwake = true; // Initialize the position the first time it is enabled
    [SerializeField]
    private bool m_UpdateOnAwake = true; // Start updating the position as soon as it is enabled
    [SerializeField]
    private bool m_IsLocal; // Whether to update position (false) or local position (true)
    [SerializeField, Range(0, 1), Tooltip("The offset in relative 2PI * m_Time. 0 = no offset, 1 = no offset, 0.5 = opposite")]
    private float m_TimeOffset; // Add offset in range [0..1]

    [SerializeField]
    private Vector3 m_Frequency = Vector3.one; // The frequency of the sinus. [seconds] ^ -1
    [SerializeField]
    private Vector3 m_Amplitude; // The maximum value of the change on each axis x/y/z [units]
    private Vector3 m_StartPosition; // Store the initial position of the GameObject

    private bool m_CanUpdate; // To check if we can update the change of position
    private Vector3 m_TempV3; // Reuse memory for smoother update
    private float m_Time; // The amount of time passed

    public Vector3 Amplitude
    {
        set { m_Amplitude = value; }
    }

    public Vector3 Frequency
    {
        set { m_Frequency = value; }
    }

    /// <summary>
    /// Main Constructor
    /// </summary>
    private void Awake()
    {
        // Init
        if (m_InitOnAwake)
        {
            InitPosition();
        }
        
        // Init AND Start update on awake
        if (m_UpdateOnAwake)
        {
            StartUpdate();
        }
    }

    /// <summary>
    /// Main Update
    /// </summary>
    private void Update()
    {
        // Is the game paused or we can't update?
        if (PauseManager.Instance.IsPaused || !m_CanUpdate)
        {
            return;
        }

        // Update Position
        UpdatePosition();
    }

    /// <summary>
    /// Initialize the position of the gameObject.
    /// </summary>
    public void InitPosition()
    {
        // Captures the centre of the motion; UpdatePosition then advances m_Time by one frame and
        // applies the first offset straight away.
        m_StartPosition = (m_IsLocal)
                            ? transform.localPosition
                            : transform.position;

        // Update movement on init
        UpdatePosition();
    }

    /// <summary>
    /// Enable the position updating.
    /// </summary>
    public void StartUpdate()
    {
        // Without InitPosition first, the object oscillates around Vector3.zero, the default start
        // position.
        m_CanUpdate = true;
    }

    /// <summary>
    /// Reset the position of the gameObject to the initial one.
    /// </summary>
    public void Reset()
    {
        // Disable updating
        m_CanUpdate = false;

        // Reset
        if (m_IsLocal)
        {
            // m_Time is kept, so a later StartUpdate resumes the wave from the stored phase
            // instead of zero.
            transform.localPosition = m_StartPosition;
        }
        else
        {
            transform.position = m_StartPosition;
        }
    }

    /// <summary>
    /// Advance the time and move the gameObject along the sine wave.
    /// </summary>
    private void UpdatePosition()
    {
        m_Time += Time.deltaTime;
        // Time is not scaled by 2π, so frequency acts in radians per second: a frequency of 1
        // completes a cycle about every 6.28 s. Only the offset is scaled, so 0.5 shifts by half a
        // cycle and flips the sign.
        m_TempV3.x = Mathf.Sin(m_TimeOffset * TWO_PI + m_Time * m_Frequency.x) * m_Amplitude.x;
        m_TempV3.y = Mathf.Sin(m_TimeOffset * TWO_PI + m_Time * m_Frequency.y) * m_Amplitude.y;
        m_TempV3.z = Mathf.Sin(m_TimeOffset * TWO_PI + m_Time * m_Frequency.z) * m_Amplitude.z;
        if (m_IsLocal)
        {
            transform.localPosition = m_StartPosition + m_TempV3;
        }
        else
        {
            transform.position = m_StartPosition + m_TempV3;
        }
    }
}
