using UnityEngine;

namespace TelraTia.Drawing
{
    /// <summary>
    /// A square paint surface of m_CanvasSize pixels, shown as the main texture of the renderer on
    /// the same object. RenderLine stamps a round brush of BrushScale times the canvas size along a
    /// line: BLEND paints it opaque, ERASE clears it.
    /// </summary>
    public class Canvas : MonoBehaviour
    {
        public enum eBrushMode
        {
            BLEND,
            ERASE
        }

        public float m_CanvasSize = 512f;
        public eBrushMode m_BrushMode = eBrushMode.BLEND;

        private Texture2D m_Texture;

        public float BrushScale { get; set; } = 1f;

        private Texture2D Texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D((int)m_CanvasSize, (int)m_CanvasSize);
                    Renderer canvasRenderer = GetComponent<Renderer>();
                    if (canvasRenderer != null)
                    {
                        canvasRenderer.material.mainTexture = m_Texture;
                    }
                }
                return m_Texture;
            }
        }

        public void SwitchBrushMode(eBrushMode brushMode)
        {
            m_BrushMode = brushMode;
        }

        public void Clear(Color color)
        {
            Color32[] pixels = new Color32[Texture.width * Texture.height];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = color;
            }
            Texture.SetPixels32(pixels);
            Texture.Apply();
        }

        /// <summary>
        /// Positions are in canvas pixels; a zero-length line stamps one dot.
        /// </summary>
        public void RenderLine(Vector2 from, Vector2 to)
        {
            float radius = Mathf.Max(0.5f, BrushScale * m_CanvasSize * 0.5f);
            int steps = Mathf.CeilToInt(Vector2.Distance(from, to) / (radius * 0.5f));
            for (int i = 0; i <= steps; i++)
            {
                Stamp(steps == 0 ? from : Vector2.Lerp(from, to, (float)i / steps), radius);
            }
            Texture.Apply();
        }

        private void Stamp(Vector2 center, float radius)
        {
            Color color = m_BrushMode == eBrushMode.BLEND ? Color.white : Color.clear;
            int minX = Mathf.Max(0, Mathf.FloorToInt(center.x - radius));
            int maxX = Mathf.Min(Texture.width - 1, Mathf.CeilToInt(center.x + radius));
            int minY = Mathf.Max(0, Mathf.FloorToInt(center.y - radius));
            int maxY = Mathf.Min(Texture.height - 1, Mathf.CeilToInt(center.y + radius));
            for (int y = minY; y <= maxY; y++)
            {
                for (int x = minX; x <= maxX; x++)
                {
                    if ((new Vector2(x, y) - center).sqrMagnitude <= radius * radius)
                    {
                        Texture.SetPixel(x, y, color);
                    }
                }
            }
        }
    }
}
