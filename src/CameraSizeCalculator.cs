using UnityEngine;

/// <summary>
/// Sizes orthographic cameras to the screen with the CameraAspect settings asset (Resources
/// "CameraAspect"): fitted to the width, the view is FixedCameraWidth wide on both sides of the
/// centre for the screen's aspect, kept within the aspect limits; fitted to the height, its height
/// is that of the widest limit. Without the asset, cameras keep their size.
/// </summary>
public class CameraSizeCalculator
{
    private const string CAMERA_ASPECT_PATH = "CameraAspect";

    private CameraAspect m_CameraAspect;
    private float m_Aspect = 1f;

    public void CalculateAspect()
    {
        if (m_CameraAspect == null)
        {
            m_CameraAspect = Resources.Load<CameraAspect>(CAMERA_ASPECT_PATH);
        }

        if (m_CameraAspect == null || Screen.height == 0)
        {
            return;
        }

        float min, max;
        m_CameraAspect.Get(out min, out max);

        float screenAspect = (float)Screen.width / Screen.height;
        m_Aspect = m_CameraAspect.FitTo == CameraAspect.eDimension.WIDTH ? Mathf.Clamp(screenAspect, min, max) : max;
    }

    public void ApplyAspect(Camera cam)
    {
        if (cam == null || !cam.orthographic || m_CameraAspect == null || !m_CameraAspect.ChangeOrthographicSize)
        {
            return;
        }

        cam.orthographicSize = m_CameraAspect.FixedCameraWidth / m_Aspect;
    }
}
