/*
 * Sets a TextMesh's text and, when the rendered width passes m_MaxWidth, scales the mesh down from
 * the scale it had when first reached, so repeated updates never compound the shrink.
 */
using UnityEngine;

/// <summary>
/// Text of a TextMesh that keeps within m_MaxWidth: a longer text is scaled down to fit.
/// </summary>
public class BoundedText : MonoBehaviour
{
    [SerializeField]
    protected TextMesh m_TextMesh;

    [SerializeField]
    protected float m_MaxWidth = 0f;

    private Vector3 m_InitialScale;
    private bool m_IsInitialized = false;

    public void UpdateText(string text)
    {
        TextMesh textMesh = GetTextMesh();
        textMesh.text = text;

        Renderer textRenderer = textMesh.GetComponent<Renderer>();
        // Resetting to the first scale before measuring keeps a short text that follows a long one
        // from staying small.
        textMesh.transform.localScale = m_InitialScale;

        // A m_MaxWidth of 0 or less turns the limit off.
        if (m_MaxWidth > 0f && textRenderer != null && textRenderer.bounds.size.x > m_MaxWidth)
        {
            // Example: scale 1, limit 4, measured width 8 gives scale 0.5.
            textMesh.transform.localScale = m_InitialScale * (m_MaxWidth / textRenderer.bounds.size.x);
        }
    }

    public void SetTextColor(Color color)
    {
        GetTextMesh().color = color;
    }

    private TextMesh GetTextMesh()
    {
        if (m_TextMesh == null)
        {
            m_TextMesh = GetComponentInChildren<TextMesh>();
        }

        if (!m_IsInitialized)
        {
            m_IsInitialized = true;
            m_InitialScale = m_TextMesh.transform.localScale;
        }

        return m_TextMesh;
    }
}
