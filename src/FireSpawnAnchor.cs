/*
 * A spawn anchor whose blocked event waits three seconds and then shows its fire spots at a fixed
 * 0.8 intensity. The spots are hidden in Awake. The delay timer advances only in this object's
 * Update, so the fire appears only while this component is updating.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireSpawnAnchor : SpawnAnchor
{
    protected const float DELAY_BLOCK_EVENT_TIME = 3f;

    [SerializeField]
    protected List<FireSpot> m_FireSpots = new List<FireSpot>();

    protected Timer m_DelayBlockEventTimer = new Timer(DELAY_BLOCK_EVENT_TIME, false);

    protected virtual void Awake()
    {
        if (m_FireSpots.Count > 0)
        {
            m_FireSpots.ForEach(fire =>
            {
                fire.gameObject.SetActive(false);
            });
        }
    }

    protected virtual void Update()
    {
        m_DelayBlockEventTimer.Update();
    }

    public override void StartBlockedEvent()
    {
        m_DelayBlockEventTimer.m_OnDone = ShowFire;
        m_DelayBlockEventTimer.Start();
    }

    protected virtual void ShowFire()
    {
        // Clears the callback so the timer stops calling ShowFire until StartBlockedEvent sets it
        // again.
        m_DelayBlockEventTimer.m_OnDone = null;
        if (m_FireSpots.Count > 0)
        {
            foreach (var fireSpot in m_FireSpots)
            {
                fireSpot.IntensityRatio = 0.8f;
                fireSpot.gameObject.SetActive(true);
            }
        }
    }
}
