// Stand-in for the Unity engine's SceneManagement: scenes built by the host's registered builders, loaded at the next frame.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData m_Data;
        internal Scene(SceneData data) { m_Data = data; }

        public string name { get { return m_Data?.Name; } }
        /// <summary>
        /// The path is always built from the name under Assets/Scenes, not read from a real scene
        /// file.
        /// </summary>
        public string path { get { return m_Data != null ? "Assets/Scenes/" + m_Data.Name + ".unity" : null; } }
        public int buildIndex { get { return m_Data != null ? m_Data.BuildIndex : -1; } }
        public bool isLoaded { get { return m_Data != null && m_Data.Loaded; } }
        public int handle { get { return m_Data != null ? m_Data.Handle : 0; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public bool IsValid() { return m_Data != null; }
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            GetRootGameObjects(roots);
            return roots.ToArray();
        }
        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            foreach (GameObject go in World.Objects)
                if (go.IsLive && go.m_Scene == m_Data && go.transform.m_Parent == null) rootGameObjects.Add(go);
        }

        public bool Equals(Scene other) { return m_Data == other.m_Data; }
        public override bool Equals(object other) { return other is Scene s && Equals(s); }
        public override int GetHashCode() { return handle; }
        public static bool operator ==(Scene a, Scene b) { return a.m_Data == b.m_Data; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Data != b.m_Data; }
    }

    public static class SceneManager
    {
        private sealed class Pending { public string Name; public SceneData Unload; public LoadSceneMode Mode; public AsyncOperation Op; }

        private static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        private static readonly List<string> s_Order = new List<string>();
        private static readonly List<Pending> s_Pending = new List<Pending>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static void RegisterScene(string name, Action build)
        {
            if (!s_Builders.ContainsKey(name)) s_Order.Add(name);
            s_Builders[name] = build;
        }

        public static int sceneCount { get { return World.Scenes.Count; } }
        /// <summary>
        /// Build indexes follow the order in which scenes were registered, so the first scene
        /// registered is 0, where Unity takes them from the build settings.
        /// </summary>
        public static int sceneCountInBuildSettings { get { return s_Order.Count; } }
        public static Scene GetActiveScene() { return new Scene(World.CurrentScene); }
        public static Scene GetSceneAt(int index) { return new Scene(World.Scenes[index]); }
        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData s in World.Scenes) if (string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)) return new Scene(s);
            return default(Scene);
        }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Scene old = GetActiveScene();
            World.ActiveScene = scene.m_Data;
            if (old != scene) activeSceneChanged?.Invoke(old, scene);
            return true;
        }
        public static void MoveGameObjectToScene(GameObject go, Scene scene) { if (go.transform.m_Parent == null && scene.IsValid()) World.MoveToScene(go, scene.m_Data); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(sceneName, mode); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Queue(NameAt(sceneBuildIndex), mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Queue(NameAt(sceneBuildIndex), mode); }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadSceneAsync(GetSceneByName(NameAt(sceneBuildIndex))); }
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded) { Debug.LogError("Scene to unload is invalid"); return null; }
            Pending p = new Pending { Unload = scene.m_Data, Op = new AsyncOperation() };
            s_Pending.Add(p);
            return p.Op;
        }

        private static string NameAt(int index) { return index >= 0 && index < s_Order.Count ? s_Order[index] : null; }

        private static AsyncOperation Queue(string name, LoadSceneMode mode)
        {
            if (name == null || !s_Builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            Pending p = new Pending { Name = name, Mode = mode, Op = new AsyncOperation() };
            // Progress reads 0.9 at once, and the whole load happens on the next ProcessPending
            // call, where Unity advances progress as it loads.
            p.Op.progress = 0.9f;
            s_Pending.Add(p);
            return p.Op;
        }

        internal static void ProcessPending()
        {
            if (s_Pending.Count == 0) return;
            Pending[] batch = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (Pending p in batch)
            {
                if (p.Op != null && !p.Op.allowSceneActivation) { s_Pending.Add(p); continue; }
                if (p.Unload != null) Unload(p.Unload);
                else Load(p.Name, p.Mode);
                p.Op?.Complete();
            }
        }

        private static void Unload(SceneData scene)
        {
            if (!scene.Loaded) return;
            foreach (GameObject go in World.Objects.ToArray())
                if (go.m_Scene == scene && go.transform.m_Parent == null && !go.m_Destroyed) World.DestroyNow(go);
            scene.Loaded = false;
            World.Scenes.Remove(scene);
            if (World.ActiveScene == scene) World.ActiveScene = World.Scenes.Count > 0 ? World.Scenes[0] : null;
            if (sceneUnloaded != null) World.Guard(() => sceneUnloaded(new Scene(scene)));
        }

        private static void Load(string name, LoadSceneMode mode)
        {
            EngineHost.Output?.Invoke("Loading scene " + name + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
            Scene old = new Scene(World.ActiveScene);
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in World.Objects.ToArray())
                    if (go.m_Scene != World.DontDestroyScene && go.transform.m_Parent == null && !go.m_Destroyed) World.DestroyNow(go);
                foreach (SceneData s in World.Scenes.ToArray()) Unload(s);
            }
            string registered = s_Order.Find(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            SceneData scene = new SceneData(registered, s_Order.IndexOf(registered));
            World.Scenes.Add(scene);
            if (mode == LoadSceneMode.Single) { World.ActiveScene = scene; World.LevelLoadTime = World.Time; }
            World.BuildDeferred(scene, s_Builders[registered]);
            scene.Loaded = true;
            if (mode == LoadSceneMode.Single && activeSceneChanged != null) World.Guard(() => activeSceneChanged(old, new Scene(scene)));
            if (sceneLoaded != null) World.Guard(() => sceneLoaded(new Scene(scene), mode));
        }

        internal static void Clear() { s_Pending.Clear(); }
    }
}
