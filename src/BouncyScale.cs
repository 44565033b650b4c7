using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Scales an object in an Elastic way for x amount of scales.
/// </summary>
public class BouncyScale : MonoBehaviour
{
    /// <summary>
    /// Called when we've started bouncing and left the timeout waiting for the animation to start.
    /// </summary>
    private Action m_OnBounceStart;
    /// <summary>
    /// Called when the scaling animation of the bounce is complete.
    /// </summary>
    private Action m_OnBounceDone;

    
    [Header("Item to Scale")]
    [SerializeField] private GameObject m_ItemToScale;

    
    
    [Header("Bounce Properties")]
    
    [Header("Start")]
    [SerializeField] private Vector3 m_StartScale;
    [SerializeField] private float m_DefaultDelay;

    
    
    [Header("Bounces")]
    [SerializeField] private List<BounceValue> m_BounceValues;
    
    [Header("Dimensions")]
    [SerializeField] private bool m_Is2D = true;
    
    // Auxiliar for calculations
    private Timer m_Timer = new Timer(0f, false);
    /// <summary>
    /// Seconds since the bounce animation started, not counting the start delay; UpdateScale maps
    /// it onto the bounce list each frame.
    /// </summary>
    private float m_Time = 0f;
    private bool m_IsUpdatingBounce = false;
    private float m_TempTime = 0f;
    private Vector3 m_PreviousScale = Vector3.zero;
    private float m_TempRatio = 0f;
    
    /// <summary>
    /// If we need to handle Pause manager functionality or if this class handles that.
    /// </summary>
    [Header("Pause Functionality")]
    [SerializeField] protected bool m_IsHandlingPauseManager = true;
    
    
    public GameObject ItemToScale 
    {
        get 
        { 
            return m_ItemToScale; 
        }
        set 
        {
            m_ItemToScale = value;
        }
    }
    public Vector3 StartScale { get { return m_StartScale; } }
    public bool IsUpdating { get { return m_IsUpdatingBounce; } }
    public float DefaultDelay { get { return m_DefaultDelay; } }

    /// <summary>
    /// Total time for all bounces (not including the delay)
    /// </summary>
    public float TotalTime
    {
        get 
        { 
            float time = 0f;
    
            // Sum of every bounce duration. For bounces of 0.2, 0.3 and 0.5 seconds this gives
            // 1.0; an empty list gives 0.
            for (int i = 0; i < m_BounceValues.Count; i++)
            {
                time += m_BounceValues[i].TimeToBounce;
            }
    
            return time;
        }
    }
    
    
    // Update is called once per frame
    protected virtual void Update()
    {
        // pausing handling
        if ((PauseManager.Instance.IsPaused) && m_IsHandlingPauseManager)
            return;

        // The delay timer ticks even while no bounce is running, so a pending delayed start fires
        // from here.
        m_Timer.Update();
        if (m_IsUpdatingBounce)
        {
            m_Time += Time.deltaTime;
            
            // Resizes
            UpdateScale();
        }
    }

    /// <summary>
    /// Initialize values.
    /// If we need to start at a certain value, grab the StartScale from the object.
    /// </summary>
    public virtual void Initialize(bool initializeScale = false)
    {
        // Runs only when Initialize is called. StartBounce does not call it, so the z fix only
        // applies after Initialize.
        if (m_Is2D)
        {
            // clue: if the object is a 2D object, we don't want to change it's z scaling. Otherwise, the object might get invisible.
            m_StartScale.z = 1f;
            foreach (BounceValue b in m_BounceValues)
            {
                // BounceValue is a class, so this writes through to the serialized list entry
                // itself.
                b.Scale.z = 1f;
            }
        }
        
        // grab scale
        if ((m_ItemToScale != null) && initializeScale)
        {
            m_ItemToScale.transform.localScale = m_StartScale;
        }
    }

    #region Starting Bounce
    /// <summary>
    /// Starts bouncing using the default delay of this script.
    /// </summary>
    /// <param name="onBounceStart">Started scaling animation.</param>
    /// <param name="onBounceDone">Finished scaling animation.</param>
    public virtual void StartBounce(Action onBounceDone = null, Action onBounceStart = null)
    {
        // Callbacks come before the delay in this overload, but after it in the float overload.
        StartBounce(m_DefaultDelay, onBounceDone, onBounceStart);
    }

    /// <summary>
    /// Starts bouncing the object using a specific delay.
    /// </summary>
    /// <param name="delay">Delay.</param>
    public virtual void StartBounce(float delay, Action onBounceDone = null, Action onBounceStart = null)
    {
        // save callbacks
        m_OnBounceDone = onBounceDone;
        // Any callbacks from an earlier StartBounce are replaced, not queued.
        m_OnBounceStart = onBounceStart;

        // Set item to the start scale
        m_ItemToScale.transform.localScale = m_StartScale;

        // Zero or negative delays start on this same call, so onBounceStart fires before
        // StartBounce returns.
        if (delay <= 0f)
        {
            // Start animation now.
            DoStartBounce();
        }
        else
        {
            // Start animation after delay.
            m_Timer.m_OnDone = DoStartBounce;
            m_Timer.Start(delay);
        }
    }

    /// <summary>
    /// Interrupts bouncing.
    /// Optionally, you can also force it to the final scale, animating or not. This last part is not reccomended, as it might have side effects. Better not use it at all.
    /// </summary>
    /// <param name="forceToFinalScale">If set to <c>true</c> force to final scale.</param>
    public void StopBounce(bool forceToFinalScale)
    {
        // Stop animation
        m_Timer.Stop();
        // Callbacks are cleared, so an interrupted bounce never reports done.
        m_IsUpdatingBounce = false;

        // remove callbacks
        m_OnBounceStart = null;
        m_OnBounceDone = null;

        // Optional: force to final scale.
        if (forceToFinalScale && (m_BounceValues.Count > 0))
        {
            // Snaps straight to the last bounce scale without interpolating.
            m_ItemToScale.transform.localScale = m_BounceValues[m_BounceValues.Count - 1].Scale;
        }
    }
    
    /// <summary>
    /// Calls the actual scaling animation
    /// </summary>
    protected virtual void DoStartBounce()
    {
        // callback
        if (m_OnBounceStart != null)
        {
            m_OnBounceStart();
        }



        // Reset time and start scaling bouncing.
        m_Time = 0f;
        // Setting the flag last means the first scaling happens on the next Update, with m_Time
        // counted from zero.
        m_IsUpdatingBounce = true;
    }
    #endregion Starting Bounce
    
    #region Bounce Complete
    protected void OnBounceDone()
    {
        if (m_BounceValues.Count > 0)
        {
            // Snaps to the exact final scale, since interpolation on the last frame may stop short
            // of ratio 1.
            m_ItemToScale.transform.localScale = m_BounceValues[m_BounceValues.Count - 1].Scale;
        }

        m_IsUpdatingBounce = false;

        // Call on bounce done callback
        if (m_OnBounceDone != null)
        {
            // The field is cleared before invoking, so a callback that starts a new bounce keeps
            // the callbacks it sets.
            var onBounceDone = m_OnBounceDone;
            m_OnBounceDone = null;
            onBounceDone();
        }
    }
    #endregion Bounce Complete

    /// <summary>
    /// Updates the scaling.
    /// </summary>
    private void UpdateScale() 
    {
        // temp time is how much time has passed in previous bounces
        m_TempTime = 0f;
        // Each bounce interpolates from where the previous one ended; the first one starts from
        // StartScale.
        m_PreviousScale = m_StartScale;
        
        // Finds the bounce that contains m_Time. For bounces of 0.2 and 0.3 at m_Time 0.25, the
        // second is active with local progress (0.25-0.2)/0.3 ≈ 0.17.
        for (int i = 0; i < m_BounceValues.Count; i++) 
        {
            // Found the right bounce accordingly to the time of the bouncing
            if (m_Time < m_TempTime + m_BounceValues[i].TimeToBounce) 
            {
                // The temporary ratio that reaches 1 when the bounce is complete.
                m_TempRatio = InterpolateValue.GetValue(m_BounceValues[i].Easing, (m_Time - m_TempTime) / m_BounceValues[i].TimeToBounce, 1, 0);

                // Interpolate the bounce according
                m_ItemToScale.transform.localScale = new Vector3(
                    Mathf.Lerp(m_PreviousScale.x, m_BounceValues[i].Scale.x, m_TempRatio),
                    Mathf.Lerp(m_PreviousScale.y, m_BounceValues[i].Scale.y, m_TempRatio),
                    Mathf.Lerp(m_PreviousScale.z, m_BounceValues[i].Scale.z, m_TempRatio)
                );

                // Returns as soon as the active bounce is scaled, so OnBounceDone runs only once
                // m_Time is past every bounce. An empty list finishes on the first update.
                return;
            } 
            else 
            {
                // If we need to interpolate to the next bounce, use this as a reference for the reset of the bounces.
                m_PreviousScale = m_BounceValues[i].Scale;
            }

            // Add the time for the next bounce
            m_TempTime += m_BounceValues[i].TimeToBounce;
        } 
        
        // Default finish bounce.
        OnBounceDone();
    }
    
    #region Auxiliar Class
    [Serializable]
    class BounceValue 
    {
        public float TimeToBounce;
        public Vector3 Scale = Vector3.zero;
        public InterpolateValue.EaseType Easing = InterpolateValue.EaseType.QuadIn;
    }
    #endregion
}
