/*
 * Polls Application.internetReachability every frame and calls the registered delegates only when
 * the value differs from the last one seen. Initialize seeds that value, so the state at startup
 * raises no callback. Any reachability other than NotReachable counts as reachable.
 */
using UnityEngine;

/// <summary>
/// Reports whether the internet can be reached, and calls the registered callbacks when that
/// changes (checked every frame).
/// </summary>
public class LandanoInternetReachability : SingletonComponent<LandanoInternetReachability>
{
    public delegate void OnReacheabiltyChanged(bool isInternetReachable);

    private OnReacheabiltyChanged m_OnReachabilityChanged;
    private bool m_WasInternetReachable;

    public bool IsInternetReachable
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    public void RegisterCallback(OnReacheabiltyChanged callback)
    {
        // The callbacks form a multicast delegate. Registering the same callback twice calls it
        // twice per change, and one UnRegisterCallback removes only one of the two.
        m_OnReachabilityChanged += callback;
    }

    public void UnRegisterCallback(OnReacheabiltyChanged callback)
    {
        m_OnReachabilityChanged -= callback;
    }

    protected override void Initialize()
    {
        base.Initialize();
        m_WasInternetReachable = IsInternetReachable;
    }

    private void Update()
    {
        bool isInternetReachable = IsInternetReachable;

        if (isInternetReachable != m_WasInternetReachable)
        {
            m_WasInternetReachable = isInternetReachable;

            if (m_OnReachabilityChanged != null)
            {
                m_OnReachabilityChanged(isInternetReachable);
            }
        }
    }
}
