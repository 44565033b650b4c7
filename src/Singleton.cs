using System;

/// <summary>
/// Plain class singleton, created on first use of Instance.
/// </summary>
public class Singleton<T> where T : class
{
    private static T m_Instance;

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
                // Stored before Initialize, so Instance calls made during Initialize get this object.
                m_Instance = (T)Activator.CreateInstance(typeof(T), true);

                Singleton<T> singleton = m_Instance as Singleton<T>;
                if (singleton != null)
                {
                    singleton.Initialize();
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
}
