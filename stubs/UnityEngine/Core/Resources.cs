// Stand-in for the Unity engine's Resources and TextAsset: registered prefabs, .asset ScriptableObjects, text files and blank art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
        public long dataSize { get { return m_Bytes.Length; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Func<GameObject>> s_Builders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, GameObject> s_Templates = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static Dictionary<string, List<string>> s_Index;
        private static string s_RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly string[] s_TextExtensions = { ".txt", ".json", ".xml", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        public static string RootPath { get { return s_RootPath; } set { s_RootPath = value; s_Index = null; s_Assets.Clear(); } }

        public static void RegisterPrefab(string path, Func<GameObject> build) { s_Builders[Clean(path)] = build; s_Templates.Remove(Clean(path)); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            path = Clean(path);
            Type type = systemTypeInstance ?? typeof(Object);
            if (s_Builders.ContainsKey(path))
            {
                Object found = FromTemplate(Template(path), type);
                if (found != null) return found;
            }
            if (Index().TryGetValue(path, out List<string> files))
                foreach (string file in files)
                {
                    Object asset = LoadFile(file, type);
                    if (asset != null && type.IsInstanceOfType(asset)) return asset;
                }
            return null;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return (T[])LoadAll(path, typeof(T)); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = Clean(path);
            string prefix = folder.Length == 0 ? "" : folder + "/";
            List<Object> result = new List<Object>();
            SortedSet<string> keys = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string key in s_Builders.Keys) if (key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) || key.Equals(folder, StringComparison.OrdinalIgnoreCase)) keys.Add(key);
            foreach (string key in Index().Keys) if (key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) || key.Equals(folder, StringComparison.OrdinalIgnoreCase)) keys.Add(key);
            foreach (string key in keys)
            {
                Object asset = Load(key, systemTypeInstance);
                if (asset != null) result.Add(asset);
            }
            Object[] array = (Object[])Array.CreateInstance(systemTypeInstance, result.Count);
            result.CopyTo(array);
            return array;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The load runs at once and the request is complete before it is returned, so it is
            // already done, where Unity loads over later frames.
            ResourceRequest request = new ResourceRequest { m_Asset = Load(path, type) };
            request.Complete();
            return request;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            // This only forgets the cached copy, so the next Load reads the file anew;
            // ScriptableObjects stay cached.
            foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(s_Assets))
                if (ReferenceEquals(pair.Value, assetToUnload) && !(assetToUnload is ScriptableObject)) s_Assets.Remove(pair.Key);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded and the operation completes at once, unlike Unity, which frees
            // assets nothing references.
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        internal static void ClearCaches() { s_Templates.Clear(); s_Assets.Clear(); s_Index = null; }

        private static string Clean(string path) { return path.Replace('\\', '/').Trim().Trim('/'); }

        private static GameObject Template(string path)
        {
            if (s_Templates.TryGetValue(path, out GameObject go) && go != null) return go;
            World.TemplateDepth++;
            try { go = s_Builders[path](); }
            catch (Exception e) { Debug.LogException(e); go = null; }
            finally { World.TemplateDepth--; }
            if (go != null && go.name == "New Game Object") go.name = Path.GetFileName(path);
            return s_Templates[path] = go;
        }

        private static Object FromTemplate(GameObject go, Type type)
        {
            if (go == null) return null;
            if (type.IsInstanceOfType(go)) return go;
            return typeof(Component).IsAssignableFrom(type) || type.IsInterface ? go.GetComponent(type) : null;
        }

        private static Dictionary<string, List<string>> Index()
        {
            if (s_Index != null) return s_Index;
            s_Index = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            if (!Directory.Exists(s_RootPath)) return s_Index;
            foreach (string file in Directory.GetFiles(s_RootPath, "*", SearchOption.AllDirectories))
            {
                if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                string rel = Path.GetRelativePath(s_RootPath, file).Replace('\\', '/');
                string key = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                if (!s_Index.TryGetValue(key, out List<string> list)) s_Index[key] = list = new List<string>();
                list.Add(file);
            }
            return s_Index;
        }

        private static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            if (ext == ".asset")
            {
                if (!s_Assets.TryGetValue(file, out Object so)) so = LoadScriptable(file, name);
                return so;
            }
            if (Array.IndexOf(s_TextExtensions, ext) >= 0)
            {
                if (!s_Assets.TryGetValue(file, out Object text)) s_Assets[file] = text = new TextAsset(File.ReadAllBytes(file)) { name = name };
                return text;
            }
            // Art files give a blank object of the asked type, or of the type their extension
            // names, such as a texture, material or font without content, where Unity loads the
            // real data.
            Type blank = type.IsAbstract || type == typeof(Object) ? ArtType(ext) : type;
            if (blank == null || !typeof(Object).IsAssignableFrom(blank) || typeof(Component).IsAssignableFrom(blank) || blank == typeof(GameObject)
                || typeof(ScriptableObject).IsAssignableFrom(blank) || blank == typeof(TextAsset)) return null;
            string key = file + "|" + blank.FullName;
            if (!s_Assets.TryGetValue(key, out Object art))
            {
                art = (Object)Cloner.Create(blank);
                art.name = name;
                if (art is AudioClip clip) clip.ReadHeader(file);
                else if (art is Video.VideoClip video) video.ReadLength(file);
                s_Assets[key] = art;
            }
            return art;
        }

        private static Type ArtType(string ext)
        {
            string name;
            switch (ext)
            {
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": case ".gif": case ".bmp": case ".exr": name = "UnityEngine.Texture2D"; break;
                case ".wav": case ".mp3": case ".ogg": case ".aif": case ".aiff": name = "UnityEngine.AudioClip"; break;
                case ".mat": name = "UnityEngine.Material"; break;
                case ".anim": name = "UnityEngine.AnimationClip"; break;
                case ".ttf": case ".otf": name = "UnityEngine.Font"; break;
                case ".shader": name = "UnityEngine.Shader"; break;
                case ".controller": name = "UnityEngine.RuntimeAnimatorController"; break;
                case ".mp4": case ".mov": case ".webm": name = "UnityEngine.Video.VideoClip"; break;
                default: return null;
            }
            return typeof(Object).Assembly.GetType(name);
        }

        private static Object LoadScriptable(string file, string name)
        {
            try
            {
                // A .asset file is read as JSON holding a type name and a fields object, where
                // Unity reads assets from the built player data. The object is cached before its
                // fields are filled and is removed from the cache if loading fails.
                JObject json = JObject.Parse(File.ReadAllText(file));
                string typeName = (string)json["type"];
                Type type = Messages.FindType(typeName);
                if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    Debug.LogError("Resources: unknown ScriptableObject type '" + typeName + "' in " + file);
                    return null;
                }
                ScriptableObject so = ScriptableObject.CreateRaw(type);
                so.name = name;
                s_Assets[file] = so;
                UnityJson.Populate(json["fields"], so, true);
                World.AwakeScriptable(so);
                return so;
            }
            catch (Exception e)
            {
                Debug.LogError("Resources: cannot load " + file + ": " + e.Message);
                s_Assets.Remove(file);
                return null;
            }
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values;
        private static string s_LoadedFrom;

        /// <summary>
        /// Prefs live in a JSON file under persistentDataPath and are read again when that path
        /// changes. Each set or delete writes the file at once, where Unity keeps prefs in the
        /// platform's own store and writes them on Save or quit.
        /// </summary>
        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (s_Values != null && s_LoadedFrom == path) return s_Values;
                s_Values = new Dictionary<string, object>();
                s_LoadedFrom = path;
                if (File.Exists(path))
                    foreach (KeyValuePair<string, JToken> pair in JObject.Parse(File.ReadAllText(path)))
                        s_Values[pair.Key] = pair.Value.Type == JTokenType.Integer ? (object)(int)pair.Value
                            : pair.Value.Type == JTokenType.Float ? (object)(float)pair.Value : (string)pair.Value;
                return s_Values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            JObject json = new JObject();
            foreach (KeyValuePair<string, object> pair in Values)
                json[pair.Key] = pair.Value is float f ? new JValue((double)f) : JToken.FromObject(pair.Value);
            File.WriteAllText(FilePath, json.ToString());
        }

        internal static void Clear() { s_Values = null; s_LoadedFrom = null; }
    }
}
