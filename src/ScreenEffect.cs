/*
 * Runs two looping background effects: the slow line's texture scrolls upward on every unpaused
 * frame, and iTween repeatedly moves the fast line from m_StartPosition to m_EndPosition. Each
 * fast pass waits 4 seconds and travels at a fixed speed. On completion it calls
 * StartFastLineMovement again, which snaps the line back to the start.
 */
using System.Collections;

using UnityEngine;


public class ScreenEffect : MonoBehaviour
{
    protected const float SLOW_LINE_MOVEMENT = 0.25f;
    protected const float FAST_LINE_MOVEMENT = 135f;


    [SerializeField]
    protected GameObject m_FastLine = null;

    [SerializeField]
    protected Renderer m_SlowLine = null;

    [SerializeField]
    protected Transform m_StartPosition = null;

    [SerializeField]
    protected Transform m_EndPosition = null;


    // Game cycle
    protected virtual void Start()
    {
        StartFastLineMovement();
    }

    protected virtual void Update()
    {
        // Do not update if game paused
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

        if (m_SlowLine != null)
        {
            // Adds 0.25 per second to the y offset, so at 60 frames per second each frame adds
            // about 0.004.
            float newOffsetY = m_SlowLine.material.mainTextureOffset.y + SLOW_LINE_MOVEMENT * Time.deltaTime;
            m_SlowLine.material.mainTextureOffset = new Vector2(m_SlowLine.material.mainTextureOffset.x, newOffsetY);
        }
    }


    // Animation
    protected virtual void StartFastLineMovement()
    {
        if (m_FastLine == null)
        {
            return;
        }

        m_FastLine.transform.position = m_StartPosition.position;

        Hashtable param = new Hashtable();

        param.Add("position", m_EndPosition.position);
        // Because speed is given instead of time, the pass duration depends on the distance; for
        // example, 270 units take 2 seconds.
        param.Add("speed", FAST_LINE_MOVEMENT);
        param.Add("delay", 4f);
        param.Add("oncomplete", "StartFastLineMovement");
        param.Add("oncompletetarget", gameObject);
        param.Add("easetype", iTween.EaseType.linear);

        iTween.MoveTo(m_FastLine, param);
    }
}
