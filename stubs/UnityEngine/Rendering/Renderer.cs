// Stand-in for the Unity engine's renderers (Renderer, MeshRenderer, LineRenderer, TrailRenderer, ParticleSystemRenderer): they hold their materials and settings; bounds come from the Transform (a unit quad/mesh scaled by it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material[] m_Materials = new Material[0];
        [NonSerialized] private bool m_Instanced;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        /// <summary>
        /// Unity's isVisible is true only while some camera sees the renderer; this stub gives true
        /// whenever the renderer is enabled and its object is active, with no camera involved.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        /// <summary>
        /// Unity takes bounds from the drawn mesh; this stub gives a box centred on the transform
        /// position whose size is the absolute lossy scale, so a scale of (2, -3, 1) gives size (2,
        /// 3, 1).
        /// </summary>
        public virtual Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { m_Materials = m_Materials.Length == 0 ? new Material[1] : (Material[])m_Materials.Clone(); m_Materials[0] = value; m_Instanced = false; }
        }

        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); m_Instanced = false; } }

        // Like Unity, reading material gives this renderer its own copies of the shared materials (once).
        public Material material
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set { sharedMaterial = value; m_Instanced = true; }
        }

        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    if (m_Materials.Length == 0) m_Materials = new[] { new Material(Shader.Find("Standard")) };
                    List<Material> copies = new List<Material>();
                    foreach (Material m in m_Materials) copies.Add(m == null ? null : new Material(m) { name = m.name + " (Instance)" });
                    m_Materials = copies.ToArray();
                    m_Instanced = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = (Material[])value.Clone(); m_Instanced = true; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
        public Material trailMaterial { get; set; }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool useWorldSpace { get; set; } = true;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { System.Array.Resize(ref m_Positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }

        public override Bounds bounds
        {
            get
            {
                if (m_Positions.Length == 0) return new Bounds(transform.position, Vector3.zero);
                Bounds b = new Bounds(Point(0), Vector3.zero);
                for (int i = 1; i < m_Positions.Length; i++) b.Encapsulate(Point(i));
                return b;
            }
        }

        private Vector3 Point(int i) { return useWorldSpace ? m_Positions[i] : transform.TransformPoint(m_Positions[i]); }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        /// <summary>
        /// Empty here; Unity removes the trail's points, but this stub never records any.
        /// </summary>
        public void Clear() { }
    }
}
