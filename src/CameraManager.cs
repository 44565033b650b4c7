/*
 * Lazily created singleton that owns the cameras: reading Instance calls Init, which builds a
 * persistent GameObject whose Awake claims the singleton slot. Awake then instantiates the main
 * and GUI camera prefabs from Resources, stores them in a name-keyed dictionary and applies aspect
 * sizing to them. Other cameras join or leave that dictionary through RegisterCamera and
 * UnregisterCamera. RecalculateAspect recomputes the CameraSizeCalculator's aspect and reapplies
 * it to every registered camera. ChangeOrthographicSize sets both built-in cameras and then raises
 * a static event.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;


public class CameraManager : MonoBehaviour
{
    public static Color CLEAR_COLOR = new Color(0, 0, 0, 1);

    private const string MAIN_CAMERA_PATH = "Prefabs/Cameras/MainCamera";
    private const string GUI_CAMERA_PATH = "Prefabs/Cameras/GUICamera";

    // Singleton fields
    private static CameraManager m_Instance;

    // Manager
    private Dictionary<string, Camera> m_Cameras = new Dictionary<string, Camera>();

    // Main Camera
    private Camera m_MainCamera;

    // Scene camera settings
    private SceneCameraSetup m_CameraSetup;

    // Utils
    private CameraSizeCalculator m_CameraResizer = new CameraSizeCalculator();

    // Callbacks
    private static Action m_OnOrthographicSizeChanged; 

    // Properties
    public static bool IsInstanceNull { get { return m_Instance == null; } }
    /// <summary>
    /// Reading this creates the manager if none exists; use IsInstanceNull to test for one without
    /// creating it.
    /// </summary>
    public static CameraManager Instance
    {
        get
        {
            Init();
            return m_Instance;
        }
    }

    /// <summary>
    /// Dictionary lookup throws KeyNotFoundException for an unknown key before the null check runs,
    /// so the error log only fires for a key mapped to a null or destroyed camera.
    /// </summary>
    public Camera this[string key] {
        get {
            if(m_Cameras[key] == null)
            {
                Debug.LogError("Camera is not registered");
            }

            return m_Cameras[key];
        }
    }
    public Camera MainCamera { get { return m_MainCamera; } }
    public Camera GUICamera { get { return this["GUICamera"]; } }

    /// <summary>
    /// ToList returns a new list, so callers can change it without touching the registry.
    /// </summary>
    public List<string> RegisteredKeys { get { return m_Cameras.Keys == null ? new List<string>() : m_Cameras.Keys.ToList(); } }

    public SceneCameraSetup CameraSetup
    {
        get { return m_CameraSetup; }
        set { m_CameraSetup = value; }
    }

    /// <summary>
    /// Handlers are stored in a static delegate, so they stay subscribed while no instance exists
    /// and when the instance is replaced.
    /// </summary>
    public static event Action OnOrthograpicCameraSizeChanged
    {
        add
        {
            m_OnOrthographicSizeChanged += value;
        }
        remove
        {
            m_OnOrthographicSizeChanged -= value;
        }
    }

    protected void Awake()
    {
        // A second CameraManager only logs and returns; its OnDestroy leaves m_Instance alone
        // because of the equality check there.
        if(m_Instance != null)
        {
            Debug.LogWarning("CameraManager has already been initialized.");
            return;
        }

        m_Instance = this;

        // Look for CameraSetup, if it doesn't exists, one already exists in the scene.
        m_CameraSetup = SceneCameraSetup.GetCameraSetup();

        // Initialize aspect resizer
        m_CameraResizer.CalculateAspect();
        
        // Main Camera
        Vector3 mainCameraLocalPos;
        GameObject mainCameraPrefab = Resources.Load(MAIN_CAMERA_PATH, typeof(GameObject)) as GameObject;
        Transform mainCameraTransform = mainCameraPrefab.transform;
        // The prefab's x and y and local z are copied, then written onto the new instance's local
        // position.
        mainCameraLocalPos = new Vector3(mainCameraTransform.position.x, mainCameraTransform.position.y, mainCameraTransform.localPosition.z);
        m_MainCamera = Instantiate(mainCameraPrefab).gameObject.GetComponent<Camera>();
        m_MainCamera.transform.localPosition = mainCameraLocalPos;

        m_Cameras.Add("MainCamera", m_MainCamera);
        // Keeps the camera across scene loads, matching the manager's own DontDestroyOnLoad in
        // Init.
        DontDestroyOnLoad(m_MainCamera);

        // GUI Camera
        Vector3 guiCamLocalPos;
        GameObject guiCameraPrefab = Resources.Load(GUI_CAMERA_PATH, typeof(GameObject)) as GameObject;
        Transform guiCameraTransform = guiCameraPrefab.transform;
        guiCamLocalPos = new Vector3(guiCameraTransform.position.x, guiCameraTransform.position.y, guiCameraTransform.localPosition.z);
        Camera guiCamera = Instantiate(guiCameraPrefab).gameObject.GetComponent<Camera>();
        guiCamera.transform.localPosition = guiCamLocalPos;

        m_Cameras.Add("GUICamera", guiCamera);
        DontDestroyOnLoad(guiCamera);

        // Runs after both cameras are in the dictionary so the aspect is applied to each of them.
        RecalculateAspect();
    }

    protected void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    private void Update()
    {
        // Every frame clears colour and depth to CLEAR_COLOR (opaque black).
        GL.Clear(true, true, CLEAR_COLOR);
    }

    /// <summary>
    /// Initialize CameraManager singleton
    /// </summary>
    public static void Init()
    {
        // Check if instance is null
        if (m_Instance == null)
        {
            // Create GameObject and add script
            GameObject cameraManagerGO = new GameObject("CameraManager");
            cameraManagerGO.AddComponent<CameraManager>();

            DontDestroyOnLoad(cameraManagerGO);
        }
    }

    /// <summary>
    /// A duplicate name is logged and rejected before any aspect is applied, leaving both cameras
    /// untouched; accepted cameras are also resized by later RecalculateAspect calls.
    /// </summary>
    public void RegisterCamera(string cameraName, Camera cam, bool applyAspect = true)
    {
        if (m_Cameras.ContainsKey(cameraName))
        {
            Debug.LogError("Camera with this name already exists!");
            return;
        }

        if (applyAspect)
        {
            ApplyAspect(cam);
        }

        m_Cameras.Add(cameraName, cam);
    }

    public void ApplyAspect(Camera cam)
    {
        m_CameraResizer.ApplyAspect(cam);
    }

    public void RecalculateAspect()
    {
        m_CameraResizer.CalculateAspect();

        foreach (Camera cam in m_Cameras.Values)
        {
            m_CameraResizer.ApplyAspect(cam);
        }
    }

    /// <summary>
    /// An unknown name only logs a warning.
    /// </summary>
    public void UnregisterCamera(string cameraName)
    {
        if (!m_Cameras.ContainsKey(cameraName))
        {
            Debug.LogWarning("Camera already removed!");
            return;
        }

        m_Cameras.Remove(cameraName);
    }

    /// <summary>
    /// Only the main and GUI cameras change; other registered cameras keep their size. GUICamera
    /// goes through the indexer, so it needs the "GUICamera" entry still registered.
    /// </summary>
    public void ChangeOrthographicSize(float orthographicSize)
    {
        MainCamera.orthographicSize = orthographicSize;
        GUICamera.orthographicSize = orthographicSize;

        if(m_OnOrthographicSizeChanged != null)
        {
            m_OnOrthographicSizeChanged();
        }
    }
}
