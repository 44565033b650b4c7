using UnityEngine;

/// <summary>
/// This class is simple so far. It just instantiates a specific camera to act as a background for the layers behind it.
/// </summary>
public static class BackgroundColorCameraManager 
{
    /// <summary>
    /// Holds only the most recent instance; calling Initialize again overwrites the reference
    /// without destroying the earlier camera.
    /// </summary>
    static Camera m_BackgroundColorCamera = null;

    /// <summary>
    /// Initializes and creates the background camera for this game.
    /// </summary>
    /// <param name="cameraPrefab">Camera prefab.</param>
    /// <param name="color">Standard default color</param>
    public static void InitializeBackgroundCamera(GameObject cameraPrefab, Color color) 
    {
        if (cameraPrefab != null) {
            // The prefab must carry a Camera component, otherwise the backgroundColor assignment
            // throws.
            m_BackgroundColorCamera = GameObject.Instantiate(cameraPrefab).GetComponent<Camera>();
            m_BackgroundColorCamera.backgroundColor = color;
        }
    }
    
    /// <summary>
    /// Changes the camera color.
    /// </summary>
    /// <param name="color">Color.</param>
    public static void ChangeCameraColor(Color color) 
    {
        // Before InitializeBackgroundCamera succeeds, colour changes are silently ignored.
        if (m_BackgroundColorCamera != null) {
            m_BackgroundColorCamera.backgroundColor = color;
        }
    }
}
