/*
 * Runs a moving spark along a chain of points while powered. OnPowerUp arms a pause-aware timer
 * with a random delay of 0.5 to 1.5 s. When the timer fires, the spark is placed at the first
 * point, lightning is attached to it, and it travels the whole path at constant speed. It runs the
 * path again each time iTween reports completion. OnPowerShutDown hides the spark, stops its tween
 * and disarms the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerLine : MonoBehaviour
{
    private const float MINIMUM_DELAY = 0.5f;
    private const float MAXIMUM_DELAY = 1.5f;

    [SerializeField] private GameObject         m_MovingObject;
    [SerializeField] private Lightning          m_Lightning;
    [SerializeField] private List<Transform>    m_Points                        = new List<Transform>();

    private Timer m_DelayTimer = new Timer(0, false);

    private void Awake()
    {
        m_DelayTimer.IsHandlingPauseManager = true;

        m_MovingObject.SetActive(false);
    }

    private void Update()
    {
        m_DelayTimer.Update();
    }

    public void OnPowerUp()
    {
        m_DelayTimer.m_OnDone = StartPath;
        m_DelayTimer.Start(Random.Range(MINIMUM_DELAY, MAXIMUM_DELAY));
    }

    public void OnPowerShutDown()
    {
        if (m_MovingObject != null)
        {
            m_MovingObject.SetActive(false);
        }
        iTween.Stop(m_MovingObject);
        // Clearing m_OnDone as well as stopping the timer means a shutdown cannot be followed by a
        // late StartPath.
        m_DelayTimer.m_OnDone = null;
        m_DelayTimer.Stop();
    }

    private void StartPath()
    {
        m_MovingObject.SetActive(true);
        m_MovingObject.transform.position = m_Points[0].position;

        StartPathTween();
    }

    private void StartPathTween()
    { 
        List<Vector3> positions = new List<Vector3>();
        m_Points.ForEach(delegate (Transform point)
        {
            positions.Add(point.position);
        });

        // The lightning is anchored at the second point and aimed at the moving object, so the
        // path needs at least two points.
        m_Lightning.transform.position = new Vector3(m_Points[1].position.x, m_Points[1].position.y, m_Points[1].position.z);
        m_Lightning.StartLightning(m_MovingObject);

        Hashtable moveTweenArgs = new Hashtable();
        // Using speed rather than time makes a longer path take longer: 500 units per second over
        // a 1000-unit path gives 2 s per run.
        moveTweenArgs.Add("speed", 500f);
        moveTweenArgs.Add("path", positions.ToArray());
        moveTweenArgs.Add("movetopath", false);
        moveTweenArgs.Add("easetype", iTween.EaseType.linear);
        moveTweenArgs.Add("oncomplete", "StartPathTween");
        moveTweenArgs.Add("oncompletetarget", gameObject);
        iTween.MoveTo(m_MovingObject, moveTweenArgs);
    }
}
