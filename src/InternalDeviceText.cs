using UnityEngine;
using Landano.Hardware;
using TelraTia.BelnoTra;

/// <summary>
/// Internal device text.
/// </summary>

public class InternalDeviceText : MonoBehaviour 
{
    /// <summary> The internal device information. </summary>
    private const string INTERNAL_DEVICE_INFO = "This is a internal device";
    
    /// <summary> Text. </summary>
    [SerializeField]
    private BUIText m_Text;

    /// <summary>
    /// Init this instance.
    /// </summary>
    void Awake ()
    {
        if (m_Text != null)
        {
            m_Text.Value = GetDeviceInfo();

            // Empty text means a non-internal device, so the whole object is hidden. With no
            // m_Text assigned, the object stays active.
            if (string.IsNullOrEmpty(m_Text.Value))
            {
                // only show message if needed
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Gets the device info.
    /// </summary>
    /// <returns>The device info.</returns>
    private string GetDeviceInfo ()
    {
        string info = string.Empty;

        if (IsInternalDevice())
        {
            info = INTERNAL_DEVICE_INFO;
        }

        return info;
    }

    /// <summary>
    /// Determines whether this instance is internal device.
    /// </summary>
    /// <returns><c>true</c> if this instance is internal device; otherwise, <c>false</c>.</returns>
    private static bool IsInternalDevice()
    {
        bool isInternal = false;

        // Read on every call. Awake calls it only once per instance.
        isInternal = Device.IsInternal;

        return isInternal;
    }
}
