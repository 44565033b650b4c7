/*
 * Plays a burst of expanding, fading wave sprites. PlayWaves resets every sprite to zero scale,
 * turns the requested world size into a scale factor and starts a short interval timer. Each time
 * the timer fires, ShowEcho scales the next sprite up to that factor while fading its alpha to
 * zero, and rearms the timer until every sprite has been launched. Completed scale tweens are
 * counted, and once all have finished m_IsPlaying turns off so Update stops ticking the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Echoes : MonoBehaviour
{
    protected int m_CurrentEcho;
    protected int m_NumberOfEchoShown;
    protected bool m_IsPlaying;

    [SerializeField]
    private List<LandanoSprite> m_Echoes = new List<LandanoSprite>();
    protected float m_Interval = 0.1f;
    protected Timer m_IntervalTimer = new Timer(0, false);
    protected float m_AnimationTime = 1.0f;
    protected Color m_Color = Color.white;
    protected Vector2 m_TargetSize = Vector2.one;
    protected Vector2 m_EchoTextureSize = Vector2.zero;

    protected virtual void Awake()
    {
        m_IntervalTimer.IsHandlingPauseManager = true;
        m_IntervalTimer.m_OnDone = OnIntervalDone;
    }

    protected virtual void Start()
    {
        // Bounds are measured before InitEchoes shrinks the sprites to zero scale, because
        // renderer bounds follow the current scale. The first sprite's size is used for all of
        // them, so the list needs at least one entry.
        m_EchoTextureSize = new Vector2(m_Echoes[0].GetComponent<MeshRenderer>().bounds.size.x, m_Echoes[0].GetComponent<MeshRenderer>().bounds.size.y);
        InitEchoes();
    }

    protected virtual void Update()
    {
        if (m_IsPlaying)
        {
            m_IntervalTimer.Update();
        }
    }

    public virtual void PlayWaves(Color color, Vector2 waveSize)
    {
        m_Color = color;
        InitEchoes();
        m_IsPlaying = true;
        m_IntervalTimer.Start(m_Interval);
        // Example: a wave of 300 x 200 with a measured texture of 100 x 100 gives a scale of 3 x
        // 2. Setting this after the timer starts works because the timer only fires from Update.
        // It relies on Start having already measured the texture size.
        m_TargetSize = new Vector2(waveSize.x / m_EchoTextureSize.x, waveSize.y / m_EchoTextureSize.y);
    }

    protected virtual void InitEchoes()
    {
        m_CurrentEcho = 0;
        m_NumberOfEchoShown = 0;
        foreach (LandanoSprite echo in m_Echoes)
        {
            iTween.Stop(echo.gameObject);
            echo.transform.localScale = Vector3.zero;
        }
    }

    protected virtual void OnIntervalDone()
    {
        ShowEcho();
    }

    protected virtual void ShowEcho()
    {
        m_Echoes[m_CurrentEcho].GetComponent<MeshRenderer>().material.color = m_Color;

        Hashtable scaleTweenArgs = new Hashtable();
        scaleTweenArgs.Add("scale", new Vector3(m_TargetSize.x, m_TargetSize.y, 1));
        scaleTweenArgs.Add("time", m_AnimationTime);
        scaleTweenArgs.Add("easetype", iTween.EaseType.easeOutCirc);
        scaleTweenArgs.Add("oncomplete", "OnEchoShown");
        scaleTweenArgs.Add("oncompletetarget", gameObject);
        iTween.ScaleTo(m_Echoes[m_CurrentEcho].gameObject, scaleTweenArgs);

        Color targetColor = new Color(m_Color.r, m_Color.g, m_Color.b, 0.0f);

        Hashtable colorTweenArgs = new Hashtable();
        colorTweenArgs.Add("color", targetColor);
        colorTweenArgs.Add("time", m_AnimationTime);
        colorTweenArgs.Add("easetype", iTween.EaseType.easeOutCirc);
        iTween.ColorTo(m_Echoes[m_CurrentEcho].gameObject, colorTweenArgs);

        m_CurrentEcho++;

        // With four sprites and the 0.1 s interval, they launch 0.1, 0.2, 0.3 and 0.4 s after
        // PlayWaves, and no timer is rearmed after the last one.
        if (m_CurrentEcho < m_Echoes.Count)
        {
            m_IntervalTimer.Start(m_Interval);
        }
    }

    protected virtual void OnEchoShown()
    {
        m_NumberOfEchoShown++;
        // The fade has the same duration and ease as the scale tween, so it ends together with the
        // scale completion counted here.
        if (m_NumberOfEchoShown == m_Echoes.Count)
        {
            m_IsPlaying = false;
        }
    }
}
