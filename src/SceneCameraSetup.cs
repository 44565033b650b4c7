using UnityEngine;

/// <summary>
/// Camera settings that a scene brings along; CameraManager takes the one found in the loaded
/// scenes.
/// </summary>
public class SceneCameraSetup : MonoBehaviour
{
    public static SceneCameraSetup GetCameraSetup()
    {
        return FindObjectOfType<SceneCameraSetup>();
    }
}
