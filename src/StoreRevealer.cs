/*
 * Reveals a hierarchy of renderers with a horizontal wipe. Two cursors start at a middle point and
 * move outward to the leftmost and rightmost renderer bounds, and each frame their x positions are
 * written to a clip shader as the visible range. Start gives every renderer a clip shader. When
 * the left cursor arrives, both cursors snap to their targets, one last clip update runs and the
 * renderers get non-clipping shaders again. StartReveal relies on Start having gathered the
 * renderers.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using TelraTia.Extensions;

public class StoreRevealer : MonoBehaviour
{
    
    #region Constants
    private const string CLIP_TEXTMESH_SHADER = "TelraTia/Clip Width Text Mesh";
    private const string CLIP_SHADER = "TelraTia/Clip Width";
    private const string CLIP_TEXTMESH_DEFAULT_SHADER = "GUI/Text Shader";
    private const string LANDANO_SPRITE_SHADER = "LandanoSprite/UnlitBlendColor";
    private const string LANDANO_SPRITE_SHADER_COLOR_RAMP = "TelraTia/Color Ramp";
    #endregion

    #region Variables
    [SerializeField]
    protected GameObject m_RevealedHierarchy;
    [SerializeField]
    protected Transform m_Middle;
    [SerializeField]
    protected RevealCursor m_LeftCursor, m_RightCursor;
    /// <summary>
    /// Targets computed in StartReveal, reused to snap the cursors when the move finishes.
    /// </summary>
    protected Vector3 m_MinPosition, m_MaxPosition;
    protected List<Renderer> m_ToRevealRenderer = new List<Renderer>();
    /// <summary>
    /// Clipping is refreshed every frame until the left cursor arrives; after that the shaders are
    /// swapped away and updates stop.
    /// </summary>
    protected bool m_IsUpdating = true;
    #endregion

    #region Methods
    protected void Start()
    {
        m_ToRevealRenderer = m_RevealedHierarchy.GetComponentsInChildren<Renderer>().ToList();
        SetShader();
        m_LeftCursor.transform.position = m_Middle.position;
        m_RightCursor.transform.position = m_Middle.position;
    }

    public virtual void StartReveal()
    {
        // The targets span the combined x bounds of all renderers, and each cursor keeps its own y
        // and z. Example: renderers spanning x -2..1 and 0..3 give targets -2 and 3. With no
        // renderers, minX stays float.MaxValue and maxX stays float.MinValue.
        float minX = FindLeftMostMesh();
        float maxX = FindRightMostMesh();

        m_MinPosition = new Vector3(minX, m_LeftCursor.transform.position.y, m_LeftCursor.transform.position.z);
        m_MaxPosition = new Vector3(maxX, m_RightCursor.transform.position.y, m_RightCursor.transform.position.z);

        // Only the left cursor reports arrival, so its move ends the reveal for both cursors.
        m_LeftCursor.MoveTo(m_MinPosition, OnCursorHasReachedTarget);
        m_RightCursor.MoveTo(m_MaxPosition, null);
    }
    protected void Update()
    {
        if (m_IsUpdating)
        {
            UpdateClipping();
        }
    }

    protected void OnCursorHasReachedTarget()
    {
        m_IsUpdating = false;
        // Snapping both cursors makes the final clip range the full span even if the right cursor
        // has not yet reached its target.
        m_LeftCursor.transform.position = m_MinPosition;
        m_RightCursor.transform.position = m_MaxPosition;
        UpdateClipping();

        SetShadersBackToPrevious();
    }

    protected virtual void SetShader()
    {
        foreach (Renderer toRevealRenderer in m_ToRevealRenderer)
        {
            // The color is read before the shader change and written back after it, so the
            // material keeps its color.
            var col = toRevealRenderer.material.color;
            if (toRevealRenderer.GetComponent<TextMesh>() != null)
            {
                toRevealRenderer.material.shader = Shader.Find(CLIP_TEXTMESH_SHADER);
            }
            else
            {
                toRevealRenderer.material.shader = Shader.Find(CLIP_SHADER);
            }
            toRevealRenderer.material.color = col;
        }
    }

    private void UpdateClipping()
    {
        foreach (Renderer toRevealRenderer in m_ToRevealRenderer)
        {
            // The bottom and top properties carry the left and right world-space x edges of the
            // visible range.
            toRevealRenderer.material.SetFloat("_PositionBottom", m_LeftCursor.transform.position.x);
            toRevealRenderer.material.SetFloat("_PositionTop", m_RightCursor.transform.position.x);
        }
    }

    float FindLeftMostMesh()
    {
        float leftMost = float.MaxValue;
        foreach (Renderer toRevealRenderer in m_ToRevealRenderer)
        {
            if (toRevealRenderer.bounds.min.x < leftMost)
            {
                leftMost = toRevealRenderer.bounds.min.x;
            }
        }

        return leftMost;
    }

    float FindRightMostMesh()
    {
        float rightMost = float.MinValue;
        foreach (Renderer toRevealRenderer in m_ToRevealRenderer)
        {
            if (toRevealRenderer.bounds.max.x > rightMost)
            {
                rightMost = toRevealRenderer.bounds.max.x;
            }
        }

        return rightMost;
    }

    /// <summary>
    /// Text meshes return to the default text shader. Sprites return to the sprite shader, except
    /// the one named PackTitleBackground, which gets the color ramp shader. Renderers of any other
    /// kind keep the clip shader.
    /// </summary>
    private void SetShadersBackToPrevious()
    {
        foreach (Renderer toRevealRenderer in m_ToRevealRenderer)
        {
            Color col = toRevealRenderer.material.color;
            if (toRevealRenderer.GetComponent<TextMesh>() != null)
            {
                toRevealRenderer.material.shader = Shader.Find(CLIP_TEXTMESH_DEFAULT_SHADER);
                toRevealRenderer.material.color = col;
            }
            else if (toRevealRenderer.GetComponent<LandanoSprite>() != null)
            {
                if (toRevealRenderer.gameObject.name == "PackTitleBackground")
                {
                    // The ramp texture is read before the shader change and set again after it, so
                    // the new shader uses the same ramp.
                    Texture colorRamp = toRevealRenderer.material.GetTexture("_RampTex");
                    toRevealRenderer.material.shader = Shader.Find(LANDANO_SPRITE_SHADER_COLOR_RAMP);
                    toRevealRenderer.material.SetTexture("_RampTex", colorRamp);
                }
                else
                {
                    toRevealRenderer.material.shader = Shader.Find(LANDANO_SPRITE_SHADER);
                }



                // Sprite colour is applied through LandanoSprite rather than the material for these
                // renderers.
                toRevealRenderer.GetComponent<LandanoSprite>().color = col;

            }
        }
    }
    #endregion
}
