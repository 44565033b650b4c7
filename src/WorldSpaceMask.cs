/*
 * Clones a child renderer's material onto a world-space mask shader and feeds it the mask texture
 * plus the anchor's position, rotation and scaled size. Initialize builds the clone once, and the
 * texture and refresh paths call it again so they work even before Start. LateUpdate pushes the
 * anchor data again on each unpaused frame when updating is enabled, and OnDestroy runs Clean to
 * detach and destroy the clone.
 */
using UnityEngine;

public class WorldSpaceMask : MonoBehaviour {
    private const string DEFAULT_MASK_SHADER_NAME = "Rescue Bots/World Space Mask";

    [SerializeField]
    protected Transform             m_MaskAnchor;
    [SerializeField]
    private Texture                 m_MaskTexture;
    [SerializeField]
    protected bool                  m_UpdateWorldSpaceMask;

    [Header("Texture Size")]
    [SerializeField]
    protected bool                  m_OverrideTextureSize;
    [SerializeField]
    protected Vector2               m_TextureSize = Vector2.one;

    private Renderer                m_Renderer;
    /// <summary>
    /// Per-instance material owned by this component; CleanRendererMaterial destroys only this
    /// clone, never the renderer's original.
    /// </summary>
    private Material                m_RendererMaterial;
    private bool                    m_IsInitialized;

    protected bool HasMaskTexture {
        get { return m_MaskTexture != null; }
    }

    protected void Start() {
        Initialize();
    }

    protected virtual void LateUpdate() {
        if(PauseManager.Instance.IsPaused || !m_UpdateWorldSpaceMask)
            return;

        Refresh();
    }

    protected virtual void OnDestroy() {
        Clean();
    }

    public virtual void Initialize() {
        if(!m_IsInitialized) {
            m_Renderer = GetComponentInChildren<Renderer>();

            CreateRendererMaterial();
            UpdateMask();

            m_IsInitialized = true;
        }
    }

    /// <summary>
    /// The renderer is detached before the clone is destroyed so it isn't left pointing at a
    /// destroyed material. m_IsInitialized stays set, so later refresh and texture calls find no
    /// material and do nothing.
    /// </summary>
    public virtual void Clean() {
        m_MaskTexture = null;
        if(m_Renderer != null) {
            m_Renderer.sharedMaterial = null;
        }
        
        CleanRendererMaterial();
    }

    protected void UpdateMaskTexture(Texture maskTexture) {
        // Makes sure the clone exists even when this runs before Start.
        Initialize();

        m_MaskTexture = maskTexture;

        if(m_RendererMaterial != null) {
            m_RendererMaterial.SetTexture("_MaskTex", m_MaskTexture);

            UpdateMask();
        }
    }

    protected void Refresh() {
        Initialize();

        if(m_RendererMaterial != null) {
            UpdateMask();
        }
    }

    [ContextMenu("Refresh")]
    private void UpdateMask() {
        if(m_RendererMaterial != null && m_MaskTexture != null) {
            // If the renderer's material was replaced, a new clone is built from it; if the
            // renderer now has no material, the update is skipped.
            if(m_Renderer.sharedMaterial != m_RendererMaterial && !CreateRendererMaterial()) {
                return;
            }

            Vector3 anchorScale = m_MaskAnchor.lossyScale;

            m_RendererMaterial.SetVector("_MaskCenter", m_MaskAnchor.position);

            // Negating z when exactly one of the x and y scales is negative mirrors the rotation;
            // e.g. scale (-1, 1) turns z into -z, while (-1, -1) leaves it unchanged.
            Quaternion maskRotation = new Quaternion(m_MaskAnchor.rotation.x, m_MaskAnchor.rotation.y, m_MaskAnchor.rotation.z * (anchorScale.x >= 0 ? 1 : -1) * (anchorScale.y >= 0 ? 1 : -1), m_MaskAnchor.rotation.w);
            Matrix4x4 maskInverseTRS = Matrix4x4.TRS(Vector3.zero, maskRotation, Vector3.one);
            m_RendererMaterial.SetMatrix("_MaskRotationMatrix", maskInverseTRS);

            Vector4 maskSize = Vector4.zero;
            // Size is the override size or the texture's pixel size, times the anchor scale; e.g.
            // a 256x128 texture at scale 0.01 gives 2.56 by 1.28.
            if(m_OverrideTextureSize) {
                maskSize.x = m_TextureSize.x * anchorScale.x;
                maskSize.y = m_TextureSize.y * anchorScale.y;
            } else {
                maskSize.x = m_MaskTexture.width * anchorScale.x;
                maskSize.y = m_MaskTexture.height * anchorScale.y;
            }
            m_RendererMaterial.SetVector("_MaskSize", maskSize);
        }
    }

    private bool CreateRendererMaterial() {
        // Cleaning first means only one owned clone exists at a time.
        CleanRendererMaterial();

        if(m_Renderer.sharedMaterial != null) {
            m_RendererMaterial = new Material(m_Renderer.sharedMaterial);
            m_Renderer.sharedMaterial = m_RendererMaterial;

            m_RendererMaterial.shader = Shader.Find(DEFAULT_MASK_SHADER_NAME);
            m_RendererMaterial.SetTexture("_MaskTex", m_MaskTexture);

            return true;
        }

        // With no source material, m_RendererMaterial stays null, so UpdateMask and Refresh skip
        // their work.
        return false;
    }

    private void CleanRendererMaterial() {
        if(m_RendererMaterial != null) {
            Destroy(m_RendererMaterial);
            m_RendererMaterial = null;
        }
    }
}
