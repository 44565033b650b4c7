using UnityEngine;

/// <summary>
/// Keeps its object at the same viewport point of the GUI camera (m_ViewportPosition, 0 to 1 from
/// the bottom left) whenever the cameras are resized.
/// </summary>
public class RepositionToResizeCam : MonoBehaviour
{
    [SerializeField]
    protected Vector2 m_ViewportPosition = new Vector2(0.5f, 0.5f);

    private void OnEnable()
    {
        CameraManager.OnOrthograpicCameraSizeChanged += Reposition;
        Reposition();
    }

    private void OnDisable()
    {
        CameraManager.OnOrthograpicCameraSizeChanged -= Reposition;
    }

    private void Reposition()
    {
        Camera guiCamera = CameraManager.Instance.GUICamera;
        Vector3 position = guiCamera.ViewportToWorldPoint(new Vector3(m_ViewportPosition.x, m_ViewportPosition.y, 0f));
        position.z = transform.position.z;
        transform.position = position;
    }
}
