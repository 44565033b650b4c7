using System;
using UnityEngine;

/// <summary>
/// TV channel switch on the camera it sits on: for m_SwapTime seconds m_StaticScreen (static noise)
/// is shown; m_OnMiddleChannelSwap is called halfway, when the picture behind it can change. The
/// component turns itself off once the swap is over.
/// </summary>
public class ChannelSwapper : MonoBehaviour
{
    [SerializeField]
    protected float m_SwapTime = 0.5f;

    [SerializeField]
    protected GameObject m_StaticScreen;

    public Action m_OnMiddleChannelSwap;

    private float m_Time = -1f;
    private bool m_IsMiddleReached = false;

    public void SwapChannels()
    {
        enabled = true;
        m_Time = 0f;
        m_IsMiddleReached = false;

        if (m_StaticScreen != null)
        {
            m_StaticScreen.SetActive(true);
        }
    }

    private void Update()
    {
        if (m_Time < 0f)
        {
            return;
        }

        m_Time += Time.deltaTime;

        if (!m_IsMiddleReached && m_Time >= m_SwapTime * 0.5f)
        {
            m_IsMiddleReached = true;

            if (m_OnMiddleChannelSwap != null)
            {
                m_OnMiddleChannelSwap();
            }
        }

        if (m_Time >= m_SwapTime)
        {
            m_Time = -1f;

            if (m_StaticScreen != null)
            {
                m_StaticScreen.SetActive(false);
            }

            enabled = false;
        }
    }
}
