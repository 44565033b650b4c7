// Stand-in for the Unity engine's Application, Screen, Input, Touch and SystemInfo: a phone whose state the host sets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");

        /// <summary>
        /// Unity exposes this path as read-only; here the host may set it, and every read creates
        /// the folder if it is missing.
        /// </summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(s_PersistentDataPath); return s_PersistentDataPath; }
            set { s_PersistentDataPath = value; }
        }
        public static string temporaryCachePath
        {
            get { string p = Path.Combine(persistentDataPath, "Cache"); Directory.CreateDirectory(p); return p; }
        }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        /// <summary>
        /// These are fixed answers: always Android, never the editor, always a playing mobile
        /// build, with a set version and identifier. Unity reports the running build's real values.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get { return "1.0.0"; } }
        public static string identifier { get { return "com.standin.game"; } }
        // The device's network, as the host says (a phone on wifi unless told otherwise).
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void OpenURL(string url) { EngineHost.Output?.Invoke("OpenURL: " + url); }
        public static void Quit() { Quit(0); }
        public static void Quit(int exitCode)
        {
            EngineHost.Output?.Invoke("Application.Quit");
            EngineHost.QuitRequested = true;
        }
    }

    public static class Screen
    {
        private static int s_Width = 1920, s_Height = 1080;
        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static float dpi { get { return 320f; } }
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        /// <summary>
        /// The safe area is always the whole screen, with none of the cutout insets Unity reports
        /// on real phones.
        /// </summary>
        public static Rect safeArea { get { return new Rect(0f, 0f, s_Width, s_Height); } }
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
            fullScreen = fullscreen;
            // Unlike Unity, setting the size here also picks the orientation from the size's
            // shape, and the refresh-rate overload ignores its rate.
            orientation = width >= height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
    }

    public static class Input
    {
        private static readonly List<Touch> s_Touches = new List<Touch>();
        private static bool s_Mouse, s_MousePrev;
        private static Vector3 s_MousePosition;

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool touchSupported { get { return true; } }
        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch[] touches { get { return s_Touches.ToArray(); } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static Vector3 mousePosition { get { return s_MousePosition; } }
        /// <summary>
        /// Acceleration is always zero, only button 0 ever reads as held, and every named key reads
        /// as up, where Unity reports the real sensor, buttons and keys.
        /// </summary>
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static bool GetMouseButton(int button) { return button == 0 && s_Mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Mouse && !s_MousePrev; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !s_Mouse && s_MousePrev; }
        public static bool GetKey(string name) { return false; }
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKeyUp(string name) { return false; }

        // A native view over the player's screen (a shown ad): while it is up the game reads no touch, and a touch that ends taps it.
        internal static System.Action CoverTapped;

        public static void SetTouches(params Touch[] touches)
        {
            if (CoverTapped != null)
            {
                if (touches.Length > 0 && touches[0].phase == TouchPhase.Ended) CoverTapped();
                touches = new Touch[0];
            }
            s_Touches.Clear();
            foreach (Touch t in touches) if (multiTouchEnabled || s_Touches.Count == 0) s_Touches.Add(t);
            if (simulateMouseWithTouches && s_Touches.Count > 0)
            {
                s_MousePosition = s_Touches[0].position;
                s_Mouse = s_Touches[0].phase != TouchPhase.Ended && s_Touches[0].phase != TouchPhase.Canceled;
            }
        }

        public static void SetMouse(Vector3 position, bool buttonDown) { s_MousePosition = position; s_Mouse = buttonDown; }

        // After a frame a touch that began or moved stands still, and one that ended is gone.
        internal static void EndFrame()
        {
            s_MousePrev = s_Mouse;
            for (int i = s_Touches.Count - 1; i >= 0; i--)
            {
                Touch t = s_Touches[i];
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { s_Touches.RemoveAt(i); continue; }
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                s_Touches[i] = t;
            }
        }

        internal static void Clear() { s_Touches.Clear(); s_Mouse = s_MousePrev = false; s_MousePosition = Vector3.zero; multiTouchEnabled = true; }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in Phone"; } }
        public static string operatingSystem { get { return "Android OS 10 / API-29 (QP1A.190711.020)"; } }
        public static int processorCount { get { return 8; } }
        public static string processorType { get { return "ARM64 FP ASIMD AES"; } }
        public static int systemMemorySize { get { return 4096; } }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
        LinuxEditor = 16, WebGLPlayer = 17, tvOS = 31
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

    public enum RuntimeInitializeLoadType { AfterSceneLoad = 0, BeforeSceneLoad = 1, AfterAssembliesLoaded = 2, BeforeSplashScreen = 3, SubsystemRegistration = 4 }
}
