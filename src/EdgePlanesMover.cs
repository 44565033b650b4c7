/*
 * Every frame, places four edge markers at the left, right, top and bottom borders of the
 * orthographic main camera's view, at a fixed depth.
 */
using UnityEngine;

public class EdgePlanesMover : MonoBehaviour
{
    protected const float Z_POSITION = -52f;

    [SerializeField]
    protected Transform m_LeftEdge = null;

    [SerializeField]
    protected Transform m_RightEdge = null;

    [SerializeField]
    protected Transform m_TopEdge = null;

    [SerializeField]
    protected Transform m_BottomEdge = null;

    private Camera m_Camera = null;

    protected virtual void Update()
    {
        if (m_Camera == null)
        {
            // Fetched on the first Update and cached after that.
            m_Camera = MiniGameCameraHandler.MainCamera;
        }

        float orthographicSize = m_Camera.orthographicSize;
        // Half width is the half height times the aspect ratio; e.g. size 540 on a 1920x1080
        // screen gives 540 * 1920 / 1080 = 960.
        float horzExtent = orthographicSize * Screen.width / Screen.height;

        m_LeftEdge.position = new Vector3(m_Camera.transform.position.x - horzExtent, m_Camera.transform.position.y, Z_POSITION);
        m_RightEdge.position = new Vector3(m_Camera.transform.position.x + horzExtent, m_Camera.transform.position.y, Z_POSITION);

        m_TopEdge.position = new Vector3(m_Camera.transform.position.x, m_Camera.transform.position.y + orthographicSize, Z_POSITION);
        m_BottomEdge.position = new Vector3(m_Camera.transform.position.x, m_Camera.transform.position.y - orthographicSize, Z_POSITION);
    }
}
