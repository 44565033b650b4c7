// Stand-in for the Unity engine's player loop: live objects, scenes, lifecycle calls, destruction and the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        private static int s_NextHandle;
        public readonly string Name;
        public readonly int BuildIndex, Handle = ++s_NextHandle;
        public bool Loaded;
        public SceneData(string name, int buildIndex) { Name = name; BuildIndex = buildIndex; }
    }

    internal static class World
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly List<Component> Tickers = new List<Component>();
        public static readonly List<ScriptableObject> Scriptables = new List<ScriptableObject>();
        public static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        public static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        public static readonly List<Object> PendingDestroys = new List<Object>();
        public static readonly List<KeyValuePair<Object, double>> DelayedDestroys = new List<KeyValuePair<Object, double>>();
        public static readonly List<SceneData> Scenes = new List<SceneData>();
        public static SceneData ActiveScene, LoadingScene, DontDestroyScene = new SceneData("DontDestroyOnLoad", -1) { Loaded = true };
        public static int DeferDepth, TemplateDepth, FrameCount;
        public static double Time, UnscaledTime, LevelLoadTime;

        public static SceneData CurrentScene
        {
            get
            {
                if (LoadingScene != null) return LoadingScene;
                if (ActiveScene == null) { ActiveScene = new SceneData("Untitled", -1) { Loaded = true }; Scenes.Add(ActiveScene); }
                return ActiveScene;
            }
        }

        public static void Register(GameObject go) { go.m_Scene = CurrentScene; Objects.Add(go); }
        public static void Register(Component c)
        {
            if (c.Life.Ticks) Tickers.Add(c);
        }

        public static void MoveToScene(GameObject root, SceneData scene) { root.m_Scene = scene; }

        public static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Awake and OnEnable down a tree that has just become active, a parent before its children.
        public static void Activate(GameObject go)
        {
            if (!go.m_ActiveSelf || !go.IsLive) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                ActivateComponent(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf && go.activeInHierarchy && child.m_Parent == go.transform) Activate(child.m_GameObject);
        }

        public static void ActivateComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c.Life.Awake != null) Messages.Call(c, c.Life.Awake);
            }
            if (c.IsEnabledFlag && !c.m_EnabledCalled && !c.m_Destroyed && c.m_GameObject.activeInHierarchy) CallEnable(c);
        }

        public static void CallEnable(Component c)
        {
            c.m_EnabledCalled = true;
            if (c.Life.OnEnable != null) Messages.Call(c, c.Life.OnEnable);
        }

        public static void CallDisable(Component c)
        {
            if (!c.m_EnabledCalled) return;
            c.m_EnabledCalled = false;
            if (c.Life.OnDisable != null) Messages.Call(c, c.Life.OnDisable);
        }

        // OnDisable down a tree that has just become inactive; its coroutines stop.
        public static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                CallDisable(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) Deactivate(child.m_GameObject);
        }

        public static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.IsLive && go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                Transform t = go.transform;
                if (t.m_Parent != null && !t.m_Parent.m_Destroyed) t.m_Parent.m_Children.Remove(t);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c.m_GameObject.IsLive) CallDisable(c);
                if (c.m_Awoken && c.Life.OnDestroy != null) Messages.Call(c, c.Life.OnDestroy);
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
            }
            else if (obj is ScriptableObject so)
            {
                if (so.Life.OnDisable != null) Messages.Call(so, so.Life.OnDisable);
                if (so.Life.OnDestroy != null) Messages.Call(so, so.Life.OnDestroy);
                so.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Awoken && c.Life.OnDestroy != null) Messages.Call(c, c.Life.OnDestroy);
                c.m_Destroyed = true;
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) if (!child.m_Destroyed) DestroyTree(child.m_GameObject);
        }

        public static void AwakeScriptable(ScriptableObject so)
        {
            Scriptables.Add(so);
            if (so.Life.Awake != null) Messages.Call(so, so.Life.Awake);
            if (so.Life.OnEnable != null) Messages.Call(so, so.Life.OnEnable);
        }

        public static List<Object> FindObjects(Type type, bool includeInactive, bool firstOnly)
        {
            List<Object> result = new List<Object>();
            if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(Object))
            {
                foreach (ScriptableObject so in Scriptables) if (!so.m_Destroyed && type.IsInstanceOfType(so)) { result.Add(so); if (firstOnly) break; }
                return result;
            }
            foreach (GameObject go in Objects)
            {
                if (!go.IsLive || !(includeInactive || go.activeInHierarchy)) continue;
                // A type that matches the GameObject itself, such as Object, adds only the
                // GameObject and skips its components; Unity's FindObjectsOfType for such a type
                // returns the components as well.
                if (type.IsInstanceOfType(go)) result.Add(go);
                else foreach (Component c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) result.Add(c);
                if (firstOnly && result.Count > 0) break;
            }
            return result;
        }

        public static void BuildDeferred(SceneData scene, Action build)
        {
            SceneData previous = LoadingScene;
            int start = Objects.Count;
            LoadingScene = scene;
            DeferDepth++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { DeferDepth--; LoadingScene = previous; }
            if (DeferDepth > 0) return;
            foreach (GameObject go in Objects.GetRange(start, Objects.Count - start))
                if (go.IsLive && go.transform.m_Parent == null) Activate(go);
        }

        public static void Step(float frameLength)
        {
            FrameCount++;
            UnscaledTime += frameLength;
            UnityEngine.Time.s_UnscaledDelta = frameLength;
            UnityEngine.Time.s_Delta = frameLength * UnityEngine.Time.timeScale;
            Time += UnityEngine.Time.s_Delta;

            UnityEngine.SceneManagement.SceneManager.ProcessPending();
            for (int i = DelayedDestroys.Count - 1; i >= 0; i--)
                if (DelayedDestroys[i].Value <= Time) { Object o = DelayedDestroys[i].Key; DelayedDestroys.RemoveAt(i); Object.Destroy(o); }

            int n = Tickers.Count;
            for (int i = 0; i < n; i++)
            {
                Component c = Tickers[i];
                if (c.m_Started || !c.m_EnabledCalled || c.m_Destroyed) continue;
                c.m_Started = true;
                if (c.Life.Start != null)
                {
                    object r = Messages.Call(c, c.Life.Start);
                    if (r is System.Collections.IEnumerator e && c is MonoBehaviour mb && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
                }
            }
            Tick(n, 0);
            RunCoroutines(0);
            for (int i = 0, m = Invokes.Count; i < m; i++)
            {
                InvokeEntry e = Invokes[i];
                if (e.Cancelled || !Object.IsAlive(e.Target)) { e.Cancelled = true; continue; }
                if (e.Time > Time) continue;
                if (e.Repeat > 0f) e.Time += e.Repeat; else e.Cancelled = true;
                System.Reflection.MethodInfo method = Messages.Find(e.Target.GetType(), e.Method, 0);
                if (method != null) Messages.Call(e.Target, method);
                else Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
            }
            Tick(Tickers.Count, 1);
            // FixedUpdate runs exactly once per Step here, after LateUpdate and with the same
            // frame length, where Unity runs it zero or more times per frame on a fixed timestep
            // before Update.
            Tick(Tickers.Count, 2);
            EngineHost.RaisePhysicsStep();
            RunCoroutines(1);
            RunCoroutines(2);

            for (int i = 0; i < PendingDestroys.Count; i++) DestroyNow(PendingDestroys[i]);
            PendingDestroys.Clear();
            Objects.RemoveAll(go => go.m_Destroyed);
            Tickers.RemoveAll(c => c.m_Destroyed);
            Scriptables.RemoveAll(so => so.m_Destroyed);
            Coroutines.RemoveAll(co => co.m_Done);
            Invokes.RemoveAll(e => e.Cancelled);
            Input.EndFrame();
        }

        // which 0: Update, 1: LateUpdate, 2: FixedUpdate.
        private static void Tick(int count, int which)
        {
            for (int i = 0; i < count; i++)
            {
                Component c = Tickers[i];
                if (!c.m_Started || !c.m_EnabledCalled || c.m_Destroyed) continue;
                System.Reflection.MethodInfo m = which == 0 ? c.Life.Update : which == 1 ? c.Life.LateUpdate : c.Life.FixedUpdate;
                if (m != null) Messages.Call(c, m);
            }
        }

        private static void RunCoroutines(int phase)
        {
            for (int i = 0, n = Coroutines.Count; i < n; i++)
            {
                Coroutine co = Coroutines[i];
                if (co.Ready(phase)) co.Advance();
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray()) if (!go.m_Destroyed && go.transform.m_Parent == null) Guard(() => DestroyNow(go));
            foreach (ScriptableObject so in Scriptables.ToArray()) Guard(() => DestroyNow(so));
            Objects.Clear(); Tickers.Clear(); Scriptables.Clear(); Coroutines.Clear(); Invokes.Clear(); PendingDestroys.Clear(); DelayedDestroys.Clear(); Scenes.Clear();
            ActiveScene = LoadingScene = null;
            DeferDepth = TemplateDepth = FrameCount = 0;
            Time = UnscaledTime = LevelLoadTime = 0;
        }
    }
}
