using UnityEngine;

/// <summary>
/// A slider whose knob (m_Slider) runs from m_MinAnchor (ratio 0) to m_MaxAnchor (ratio 1). A
/// touch moves the knob to the nearest point of that line, and each move of the ratio is sent to
/// the observers as a boxed float.
/// </summary>
public class UISlider : Subject, ITouchable
{
    public GameObject m_Slider;

    [SerializeField] protected Transform m_MinAnchor;
    [SerializeField] protected Transform m_MaxAnchor;
    [SerializeField] protected Camera m_Camera;

    protected TouchableComponent m_TouchableComponent;
    protected float m_Ratio;

    /// <summary>
    /// Setting the ratio moves the knob without telling the observers.
    /// </summary>
    public float Ratio
    {
        get { return m_Ratio; }
        set
        {
            m_Ratio = Mathf.Clamp01(value);
            m_Slider.transform.position = Vector3.Lerp(m_MinAnchor.position, m_MaxAnchor.position, m_Ratio);
        }
    }

    protected virtual void Awake()
    {
        if (m_Camera == null)
        {
            m_Camera = CameraManager.Instance.GUICamera;
        }

        m_TouchableComponent = GetComponent<TouchableComponent>();
        if (m_TouchableComponent == null)
        {
            m_TouchableComponent = gameObject.AddComponent<TouchableComponent>();
        }
        m_TouchableComponent.Touchable = this;
    }

    public virtual bool OnTouchBegan(TouchEvent evt)
    {
        UpdateRatio(evt);
        return true;
    }

    public virtual void OnTouchMoved(TouchEvent evt)
    {
        UpdateRatio(evt);
    }

    public virtual void OnTouchEnded(TouchEvent evt)
    {
    }

    protected void UpdateRatio(TouchEvent evt)
    {
        Vector3 touch = m_Camera.ScreenToWorldPoint(evt.position);
        Vector3 line = m_MaxAnchor.position - m_MinAnchor.position;
        Vector3 fromMin = touch - m_MinAnchor.position;

        // The line is taken on x and y only; the touch's depth comes from the camera.
        float lengthSquared = line.x * line.x + line.y * line.y;
        Ratio = (lengthSquared > 0.0f) ? (fromMin.x * line.x + fromMin.y * line.y) / lengthSquared : 0.0f;

        NotifyObservers(m_Ratio);
    }
}
