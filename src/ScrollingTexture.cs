/*
 * Scrolls a mesh renderer's main texture offset along a direction on each unpaused frame, at a
 * rate scaled by TimeScale, and wraps the offset back below 1.
 */
using UnityEngine;

public class ScrollingTexture : MonoBehaviour
{
    [SerializeField]
    private Vector2 m_Direction;

    [SerializeField]
    private float m_SpeedFactor;

    [SerializeField]
    private MeshRenderer m_Renderer;

    /// <summary>
    /// The auto property starts at 0, so the texture stays still until TimeScale is set.
    /// </summary>
    public float TimeScale { get; set; }

    public void Update()
    {
        if (!PauseManager.Instance.IsPaused)
        {
            Vector2 newOffset = m_Renderer.material.mainTextureOffset;
            newOffset += (m_Direction * m_SpeedFactor * Time.deltaTime * TimeScale);

            newOffset.x = AdjustFloatingPoint(newOffset.x);
            newOffset.y = AdjustFloatingPoint(newOffset.y);

            m_Renderer.material.mainTextureOffset = newOffset;
        }
    }

    /// <summary>
    /// Values of 1 or more wrap, for example 1.25 becomes 0.25; negative values are returned
    /// unchanged.
    /// </summary>
    private float AdjustFloatingPoint(float adjustValue)
    {
        if (adjustValue >= 1.0f)
        {
            adjustValue %= 1.0f;
        }

        return adjustValue;
    }
}
