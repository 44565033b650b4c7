// Stand-in for the Unity engine's player: the host's handle to run frames, boot methods and reset the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float FrameLength { get; set; } = 1f / 30f;
        public static Action<string> Output { get; set; } = Console.WriteLine;
        public static bool QuitRequested { get; set; }
        public static event Action PhysicsStep;

        internal static void RaisePhysicsStep() { if (PhysicsStep != null) World.Guard(PhysicsStep); }

        public static void Step() { World.Step(FrameLength); }

        public static void Run(float seconds)
        {
            double end = World.UnscaledTime + seconds - 1e-6;
            while (World.UnscaledTime < end && !QuitRequested && FrameLength > 0f) Step();
        }

        // The phone goes to the background (true) or comes back (false): OnApplicationFocus, then OnApplicationPause.
        public static void SetApplicationPaused(bool paused)
        {
            foreach (GameObject go in World.Objects.ToArray())
                if (go.IsLive && go.activeInHierarchy)
                    foreach (Component c in go.m_Components.ToArray())
                        if (c is MonoBehaviour && c.m_Awoken)
                        {
                            if (c.Life.OnApplicationFocus != null) Messages.Call(c, c.Life.OnApplicationFocus, !paused);
                            if (c.Life.OnApplicationPause != null) Messages.Call(c, c.Life.OnApplicationPause, paused);
                        }
        }

        public static void RunRuntimeInitializeMethods(RuntimeInitializeLoadType type)
        {
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null)
                foreach (AssemblyName name in entry.GetReferencedAssemblies())
                    try { Assembly.Load(name); } catch (Exception) { }
            List<MethodInfo> methods = new List<MethodInfo>();
            foreach (Assembly a in Messages.Assemblies)
            {
                string n = a.GetName().Name;
                if (a.IsDynamic || n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("Newtonsoft") || n.StartsWith("xunit") || n == "netstandard" || n == "mscorlib") continue;
                foreach (Type t in Messages.SafeTypes(a))
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        RuntimeInitializeOnLoadMethodAttribute attr = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (attr != null && attr.loadType == type && m.GetParameters().Length == 0 && !m.ContainsGenericParameters) methods.Add(m);
                    }
            }
            foreach (MethodInfo m in methods) Messages.Call(null, m);
        }

        public static void Reset()
        {
            World.Reset();
            UnityEngine.SceneManagement.SceneManager.Clear();
            Time.timeScale = 1f;
            Time.s_Delta = Time.s_UnscaledDelta = 0f;
            PlayerPrefs.Clear();
            Resources.ClearCaches();
            Input.Clear();
            QuitRequested = false;
        }
    }

    public static class Time
    {
        internal static float s_Delta, s_UnscaledDelta;
        public static float time { get { return (float)World.Time; } }
        public static float deltaTime { get { return s_Delta; } }
        public static float unscaledTime { get { return (float)World.UnscaledTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }
        /// <summary>
        /// In this stub this is the simulated unscaled clock, so it advances only as frames are
        /// stepped, unlike Unity, where it is real time elapsed since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)World.UnscaledTime; } }
        public static float timeSinceLevelLoad { get { return (float)(World.Time - World.LevelLoadTime); } }
        /// <summary>
        /// Here this is always equal to time, unlike Unity, where it is the time at which the
        /// latest FixedUpdate began.
        /// </summary>
        public static float fixedTime { get { return (float)World.Time; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get { return World.FrameCount; } }
    }

    public static class Debug
    {
        /// <summary>
        /// Always false in this stub, unlike Unity, where it is true in the Editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { EngineHost.Output?.Invoke(Text(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { EngineHost.Output?.Invoke("Warning: " + Text(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { EngineHost.Output?.Invoke("Error: " + Text(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { EngineHost.Output?.Invoke("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
        public static void Assert(bool condition, string message) { if (!condition) LogError(message); }
        public static void Assert(bool condition, object message, Object context) { if (!condition) LogError(message); }
        public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) LogError(string.Format(format, args)); }
        /// <summary>
        /// These draw nothing in this stub, unlike Unity, where they draw lines in the Scene view;
        /// Break likewise does nothing here instead of pausing the Editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }

        private static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }
}
