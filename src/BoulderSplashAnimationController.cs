/*
 * Switches between two exclusive splash effects by toggling their GameObjects, so after either
 * call at most one splash is active. Either object may be left unassigned, and the null checks
 * then skip it.
 */
using UnityEngine;

public class BoulderSplashAnimationController : MonoBehaviour
{
	[SerializeField]
    protected GameObject m_DiscoveredSplashObjectAnimation = null;
	[SerializeField]
    protected GameObject m_DiggingSplashObjectAnimation = null;

    public void PlayDiggingSplash()
    {
        if(m_DiscoveredSplashObjectAnimation != null)
        {
            m_DiscoveredSplashObjectAnimation.SetActive(false);
        }
                                                            
        if (m_DiggingSplashObjectAnimation != null)
        {
            m_DiggingSplashObjectAnimation.SetActive(true);
        }
    }

    public void PlayDiscoveredSplash()
    {
        if(m_DiscoveredSplashObjectAnimation != null)
        {
            m_DiscoveredSplashObjectAnimation.SetActive(true);
        }

        if (m_DiggingSplashObjectAnimation != null)
        {
            m_DiggingSplashObjectAnimation.SetActive(false);
        }
    }
}
