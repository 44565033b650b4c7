using UnityEngine;

/// <summary>
/// Texture scrolling component.
/// This component allows scrolling the texture of a sprite horizontally and vertically.
/// </summary>
public class TextureScrollingComponent : MonoBehaviour 
{
    [SerializeField]
    private float m_VertScrollingSpeedMultiplier;
    [SerializeField]
    private Renderer m_Renderer;
    /// <summary>
    /// The default of -1 lowers the horizontal offset by 1 per second at SpeedScale 1.
    /// </summary>
    [SerializeField]
    private float m_ScrollingSpeedMultiplier = -1.0f;

    private Material m_ScrollingMaterial;
    private float m_SpeedScale = 1.0f;

    public float SpeedScale
    {
        get { return m_SpeedScale; }
        set { m_SpeedScale = value; }
    }

    void Awake()
    {
        // New instance of the material used in the renderer.
        // Every renderer with the same material has its texture scrolled otherwise.
        m_ScrollingMaterial = new Material(m_Renderer.material);
        m_Renderer.material = m_ScrollingMaterial;
    }

	void Update () 
	{
        // While paused, the offset stays frozen and is not advanced afterwards.
        if (!PauseManager.Instance.IsPaused)
        {
            Vector2 tTextureOffset = m_ScrollingMaterial.mainTextureOffset;
            tTextureOffset.x += m_ScrollingSpeedMultiplier * Time.deltaTime * m_SpeedScale;
            tTextureOffset.x = AdjustFloatingPoint(tTextureOffset.x);

            tTextureOffset.y += m_VertScrollingSpeedMultiplier * Time.deltaTime * m_SpeedScale;
            tTextureOffset.y = AdjustFloatingPoint(tTextureOffset.y);

            m_ScrollingMaterial.mainTextureOffset = tTextureOffset;
        }
    }

    // mod the value by 1.0f
    private float AdjustFloatingPoint(float adjustValue)
    {
        // Offsets at or above 1 are wrapped, e.g. 1.25 becomes 0.25. Offsets below 1, negatives
        // included, are returned as given.
        if (adjustValue >= 1.0f)
        {
            adjustValue %= 1.0f;
        }

        return adjustValue;
    }
}
