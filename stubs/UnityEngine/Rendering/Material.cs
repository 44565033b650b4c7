// Stand-in for the Unity engine's Material and Shader: a named shader and the property values set on the material (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

        /// <summary>
        /// Unity gives null for a shader name it cannot find; this stub never gives null, and on
        /// first use of any name it makes and keeps a new Shader, so later calls with that name
        /// return the same one.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader)) s_Shaders[name] = shader = new Shader { name = name };
            return shader;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!s_Ids.TryGetValue(name, out id)) s_Ids[name] = id = s_Ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        private Material() : this(Shader.Find("Standard")) { }
        public Material(Shader shader) { this.shader = shader; name = ""; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, object> kv in source.m_Values) m_Values[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        private T Get<T>(string name, T fallback) { object v; return m_Values.TryGetValue(name, out v) && v is T ? (T)v : fallback; }

        /// <summary>
        /// Unity answers HasProperty from the properties its shader declares; this stub answers
        /// true for _Color and _MainTex whatever the shader, and otherwise only for names already
        /// set on this material or given a texture offset or scale.
        /// </summary>
        public bool HasProperty(string name) { return name == "_Color" || name == "_MainTex" || m_Values.ContainsKey(name) || m_Values.ContainsKey(name + "_ST"); }
        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetInt(string name, int value) { m_Values[name] = (float)value; }
        public int GetInt(string name) { return (int)Get(name, 0f); }
        public void SetColor(string name, Color value) { m_Values[name] = value; }
        public Color GetColor(string name) { return Get(name, name == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f)); }
        public void SetVector(string name, Vector4 value) { m_Values[name] = value; }
        public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
        public void SetMatrix(string name, Matrix4x4 value) { m_Values[name] = value; }
        public void SetTexture(string name, Texture value) { m_Values[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTextureOffset(string name, Vector2 value) { Vector4 st = Get(name + "_ST", new Vector4(1f, 1f, 0f, 0f)); st.z = value.x; st.w = value.y; m_Values[name + "_ST"] = st; }
        public Vector2 GetTextureOffset(string name) { Vector4 st = Get(name + "_ST", new Vector4(1f, 1f, 0f, 0f)); return new Vector2(st.z, st.w); }
        public void SetTextureScale(string name, Vector2 value) { Vector4 st = Get(name + "_ST", new Vector4(1f, 1f, 0f, 0f)); st.x = value.x; st.y = value.y; m_Values[name + "_ST"] = st; }
        public Vector2 GetTextureScale(string name) { Vector4 st = Get(name + "_ST", new Vector4(1f, 1f, 0f, 0f)); return new Vector2(st.x, st.y); }
    }
}
