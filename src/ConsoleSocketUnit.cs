/*
 * Represents one console socket with a lit and an unlit LED. Init sets the LEDs and the socket
 * straight from a disaster type, where NONE means empty and unlit. SetSocketDisaster instead runs
 * the socket's completion sequence and lights the LED only when that sequence calls back
 * OnSocketRevealCompleted, which then fires the stored callback once.
 */
using System;
using UnityEngine;

public class ConsoleSocketUnit : MonoBehaviour
{
    [SerializeField]
    protected AlriLix m_UnlitLed;
    [SerializeField]
    protected AlriLix m_LitLed;
    [SerializeField]
    protected ConsoleSocket m_Socket;

    /// <summary>
    /// Set by SetSocketDisaster and cleared after it fires, so a repeated reveal callback does not
    /// notify twice.
    /// </summary>
    protected Action m_OnSocketAnimationDone;

    public ConsoleSocket Socket
    {
        get 
        {
            return m_Socket;
        }
    }

    public virtual void Init(GameEnums.eDisasterType disasterType)
    {
        if(disasterType != GameEnums.eDisasterType.NONE)
        {
            m_UnlitLed.gameObject.SetActive(false);
            m_LitLed.gameObject.SetActive(true);
            // The LED is lit for any type other than NONE; the socket's completed flag comes from
            // the manager's record for that type.
            m_Socket.Init(disasterType, DisasterManager.Instance.GetDisaster(disasterType).IsCompleted);
        }
        else
        {
            m_LitLed.gameObject.SetActive(false);
            m_Socket.Init(disasterType, false);
            m_UnlitLed.gameObject.SetActive(true);
        }
    }

    public virtual void SetSocketDisaster(GameEnums.eDisasterType completedDisasterType, System.Action onSocketAnimationCompleted)
    {
        m_OnSocketAnimationDone = onSocketAnimationCompleted;
        m_Socket.StartCompletionSequence(completedDisasterType, OnSocketRevealCompleted);
    }

    protected virtual void OnSocketRevealCompleted()
    {
        // The LED switches only once the reveal finishes, not when the sequence starts.
        m_LitLed.gameObject.SetActive(true);
        m_UnlitLed.gameObject.SetActive(false);

        if (m_OnSocketAnimationDone != null)
        {
            m_OnSocketAnimationDone();
            m_OnSocketAnimationDone = null;
        }
    }
}
