using UnityEngine;

/// <summary>
/// Component singleton. Instance takes the component found in the loaded scenes, or creates a
/// GameObject holding it that is kept across scene loads.
/// </summary>
public class SingletonComponent<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T m_Instance;

    public static bool IsInstanceNull
    {
        get { return m_Instance == null; }
    }

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                T instance = FindObjectOfType<T>();

                if (instance == null)
                {
                    GameObject gameObj = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(gameObj);
                    instance = gameObj.AddComponent<T>();
                }

                // The component's Awake may already have asked for the instance and initialized it.
                if (m_Instance == null)
                {
                    m_Instance = instance;

                    SingletonComponent<T> singleton = m_Instance as SingletonComponent<T>;
                    if (singleton != null)
                    {
                        singleton.Initialize();
                    }
                }
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Creates the instance now instead of on first use.
    /// </summary>
    public static void PrewarmInstance()
    {
        T instance = Instance;
    }

    protected virtual void Initialize()
    {
    }

    /// <summary>
    /// Releases the instance, so the next Instance call finds or creates a new one.
    /// </summary>
    public virtual void Clear()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    protected virtual void OnDestroy()
    {
        Clear();
    }
}
