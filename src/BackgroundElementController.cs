/*
 * Spawns pooled background elements one at a time on a randomized timer and takes them out of play
 * once they reach a target point. StartSpawning arms a ScaledTimer with the start offset. Each
 * time the timer fires, ContinueSpawning picks a random element that is not moving, parents it to
 * the spawn point, initializes it with the target position, spawns it and restarts the timer with
 * a random delay from the spawn range. On every unpaused frame, Update first handles elements that
 * have arrived and passes the combined speed to moving ones, then advances the timer scaled by
 * TimeScale.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundElementController : MonoBehaviour
{

    [SerializeField]
    private MinMaxFloat m_SpawnTimeRange;

    [SerializeField]
    private float m_StartOffset;

    [SerializeField]
    private Transform m_SpawnPosition;
    [SerializeField]
    private Transform m_TargetPosition;

    [SerializeField]
    private Transform m_HidePosition;


    [SerializeField]
    private List<MovingBackgroundElement> m_BackgroundElements = new List<MovingBackgroundElement>();


    private ScaledTimer m_Timer;
    private float m_TimeScale = 1.0f;

    private float m_GameSpeed = 1.0f;

    public float TimeScale
    {
        get
        {
            return m_TimeScale;
        }
        set
        {
            m_TimeScale = value;
        }
    }

    public float GameSpeed
    {
        get
        {
            return m_GameSpeed;
        }
        set
        {
            m_GameSpeed = value;
        }
    }


    private void Update()
    {
        if (!PauseManager.Instance.IsPaused)
        {
            CheckForMoveEnd();

            if (m_Timer != null)
            {
                m_Timer.TimeScale = m_TimeScale;
                m_Timer.Update();
            }
        }
    }


    public void StartSpawning()
    {
        if (m_Timer == null)
        {
            // The timer is created lazily, so repeated StartSpawning calls reuse one timer and one
            // callback.
            m_Timer = new ScaledTimer(m_StartOffset, false);
            m_Timer.m_OnDone = ContinueSpawning;
        }

        m_Timer.Start();
    }

    private void ContinueSpawning()
    {
        // get only the free elements
        List<int> freeElements = new List<int>();
        for (int i = 0; i < m_BackgroundElements.Count; ++i)
        {
            if (!m_BackgroundElements[i].IsMoving)
            {
                freeElements.Add(i);
            }
        }

        // if we found some free elements spawn one of them
        if (freeElements.Count > 0)
        {
            // The random index picks only among free slots. For example, with elements 0 to 3
            // where 1 and 3 are moving, freeElements is {0, 2} and Range(0, 2) selects one of
            // those. If every element is moving, this tick spawns nothing but still schedules the
            // next one.
            int randomElement = UnityEngine.Random.Range(0, freeElements.Count);
            m_BackgroundElements[freeElements[randomElement]].transform.parent = m_SpawnPosition;
            m_BackgroundElements[freeElements[randomElement]].transform.localPosition = Vector3.zero;
            m_BackgroundElements[freeElements[randomElement]].Initialize(m_TargetPosition.position);
            m_BackgroundElements[freeElements[randomElement]].Spawn();
        }

        // Only reached if ContinueSpawning runs before StartSpawning has created the timer; a
        // zero-offset timer is then built so the restart below has something to start.
        if (m_Timer == null)
        {
            m_Timer = new ScaledTimer(0.0f, false);
            m_Timer.m_OnDone = ContinueSpawning;
        }

        m_Timer.Start(UnityEngine.Random.Range(m_SpawnTimeRange.Min, m_SpawnTimeRange.Max));
    }

    private void CheckForMoveEnd()
    {
        foreach (MovingBackgroundElement bgElement in m_BackgroundElements)
        {
            if (bgElement.IsMoving)
            {
                // Elements get game speed times TimeScale, so a TimeScale of 0.5 halves both their
                // motion and the rate of the spawn timer.
                bgElement.GameSpeed = m_GameSpeed * m_TimeScale;

                // Arrival is an approximately zero distance; Vector3.MoveTowards returns the
                // target exactly once it is within one step, so this test is reached.
                if (Mathf.Approximately(Vector3.Distance(bgElement.transform.position, m_TargetPosition.position), 0.0f))
                {
                    // Clearing IsMoving returns the element to the free pool, and parking it at
                    // the hide point takes it off the visible path.
                    bgElement.IsMoving = false;
                    bgElement.transform.parent = m_HidePosition;
                    bgElement.transform.localPosition = Vector3.zero;
                }
            }
        }
    }

}
