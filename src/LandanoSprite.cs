/*
 * Holds an atlas reference, the shown sprite's name and a tint colour. SpriteId converts between
 * that name and its index in the atlas list, and subclasses change the sprite through
 * SwitchSprite, which only stores the name.
 */
using UnityEngine;

/// <summary>
/// Sprite drawn by the MeshRenderer of its object: the name of the atlas sprite it shows and its
/// tint colour.
/// </summary>
public class LandanoSprite : MonoBehaviour
{
    [SerializeField]
    protected LandanoAtlasData m_AtlasData;

    [SerializeField]
    protected string m_SpriteName;

    [SerializeField]
    protected Color m_Color = Color.white;

    private MeshRenderer m_MeshRenderer;

    public LandanoAtlasData AtlasData
    {
        get { return m_AtlasData; }
    }

    public string CurrentSprite
    {
        get { return m_SpriteName; }
    }

    public int SpriteId
    {
        // Returns -1 when no atlas is set, as well as when the name is missing from the atlas.
        get { return GetSpriteIdFromName(m_SpriteName); }
        set
        {
            // A missing atlas or an out-of-range id leaves the sprite unchanged and logs nothing.
            if (m_AtlasData != null && value >= 0 && value < m_AtlasData.Sprites.Count)
            {
                SwitchSprite(m_AtlasData.Sprites[value]);
            }
        }
    }

    public MeshRenderer MeshRenderer
    {
        get
        {
            // The renderer is looked up once and cached. If the object has none, one is added to
            // it.
            if (m_MeshRenderer == null)
            {
                m_MeshRenderer = GetComponent<MeshRenderer>();

                if (m_MeshRenderer == null)
                {
                    m_MeshRenderer = gameObject.AddComponent<MeshRenderer>();
                }
            }

            return m_MeshRenderer;
        }
    }

    public Color color
    {
        get { return m_Color; }
        set { m_Color = value; }
    }

    public float Alpha
    {
        get { return m_Color.a; }
        // Color is a struct, so this edits the alpha of the stored field directly and leaves the
        // other channels as they are.
        set { m_Color.a = value; }
    }

    /// <summary>
    /// -1 when the atlas has no sprite of that name.
    /// </summary>
    public int GetSpriteIdFromName(string spriteName)
    {
        return m_AtlasData != null ? m_AtlasData.Sprites.IndexOf(spriteName) : -1;
    }

    public void SwitchSprite(string spriteName)
    {
        m_SpriteName = spriteName;
    }
}
