using UnityEngine;

/// <summary>
/// This singleton lets code that is not a MonoBehaviour subscribe to
/// Update and LateUpdate. No need to place a Prefab into the
/// scene for this singleton to function.
/// </summary>
public class UpdateRunner : MonoBehaviour
{
    public delegate void UpdateDelegate();
    const string GAMEOBJECT_NAME = "Update Runner";

    static UpdateRunner m_Instance;

    public static UpdateRunner Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    /// Handlers are static, so subscribers must unsubscribe themselves or keep being called.
    /// </summary>
    public static event UpdateDelegate UpdateCallback;
    public static event UpdateDelegate LateUpdateCallback;

    /// <summary>
    /// Runs once before the first scene loads, so Instance is already set when scene scripts reach
    /// Awake.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void CreateInstance()
    {
        if (m_Instance == null)
        {
            // Search to see if one exists already
            m_Instance = FindObjectOfType<UpdateRunner>();

            // Create a new instance
            if (m_Instance == null)
            {
                var go = new GameObject( GAMEOBJECT_NAME );
                m_Instance = go.AddComponent<UpdateRunner>();
				go.hideFlags = HideFlags.HideInHierarchy;
                // Keeps the runner alive across scene loads; without it, subscribers would stop
                // receiving calls after the first scene change.
                DontDestroyOnLoad( go );
            }
        }
    }

    void Update()
    {
        // The null check skips the call when no handler is subscribed.
        if (UpdateCallback != null)
            UpdateCallback();
    }

    void LateUpdate()
    {
        if (LateUpdateCallback != null)
            LateUpdateCallback();
    }
}
