/*
 * Every LateUpdate writes m_Color into the material colour of m_Renderer and of each renderer in
 * m_Renderers, skipping whichever is unset.
 */
using UnityEngine;

public class ColorAnimation : MonoBehaviour
{
    public Renderer m_Renderer;
    public Renderer[] m_Renderers;
    public Color m_Color;

    private void LateUpdate()
    {
        if (m_Renderer != null)
        {
            m_Renderer.material.color = m_Color;
        }

        if (m_Renderers != null)
        {
            foreach (var r in m_Renderers)
            {
                r.material.color = m_Color;
            }
        }
    }
}
