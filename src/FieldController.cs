/*
 * Outro effect for a field. Awake sets the material's "_Ratio" to 0, and Start plays every child
 * particle system, inactive ones included. TriggerOutro saves a completion callback, collects the
 * child DynamicFire components and runs a sequence. First it waits m_WaterfallTime. Then it plays
 * steam and raises "_Ratio" toward 1 while each fire's Ratio falls to 1 minus it. Next it reverts
 * the camera vignette, waits m_AfterEventWaitTime and calls the callback once.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using AppEvents;

public class FieldController : MonoBehaviour, IOutroController
{
    /// <summary>
    /// Per-second increase of the ratio; from 0 the fade takes about 1 / 0.2 = 5 s.
    /// </summary>
    private const float RATIO_CHANGE_SPEED = 0.2f;

    [SerializeField]
    protected float m_WaterfallTime = 1.2f;
    [SerializeField]
    protected float m_AfterEventWaitTime = 4.1f;
    [SerializeField]
    protected ParticleSystem m_Steam;
    [SerializeField]
    protected GameObject m_Animation;

    private Action m_OnEventCompleted;
    private float m_Ratio;
    private Renderer m_Renderer;
    private List<DynamicFire> m_DynamicFires;

    private void Awake()
    {
        m_Renderer = GetComponent<Renderer>();
        // Renderer.material gives this renderer its own material copy, so the shader value affects
        // only this object.
        m_Renderer.material.SetFloat("_Ratio", 0);
    }

    private void Start()
    {
        GetComponentsInChildren<ParticleSystem>(true).ToList().ForEach(x => { x.Play(); });
    }

    public void TriggerOutro(Action onEventCompleted)
    {
        m_OnEventCompleted = onEventCompleted;
        // Collected at trigger time, so fires added later are not faded.
        m_DynamicFires = GetComponentsInChildren<DynamicFire>(true).ToList();

        StartCoroutine(PlayOutro());
    }

    protected IEnumerator PlayOutro()
    {
        yield return StartCoroutine(WaitForWaterfall());
        yield return StartCoroutine(SteamAndFade());
        yield return StartCoroutine(WaitForTime());
    }

    protected IEnumerator WaitForWaterfall()
    {
        yield return new WaitForSeconds(m_WaterfallTime);
    }

    protected IEnumerator SteamAndFade()
    {
        m_Steam.Play();


        while (m_Ratio < 1.0f)
        {
            // Set before incrementing, so the shader's last value stays below 1, while the fires'
            // values below are not clamped.
            m_Renderer.material.SetFloat("_Ratio", Mathf.Clamp01(m_Ratio));
            m_Ratio += RATIO_CHANGE_SPEED * Time.deltaTime;
            yield return null;
            // Fires update after the frame yield, using the ratio from this iteration.
            m_DynamicFires.ForEach(x => { x.Ratio = 1 - m_Ratio; });
        }

        if (MiniGameCameraHandler.Instance != null)
        {
            MiniGameCameraHandler.Instance.StopVignetteColorationAndRevertToMainColor(1.0f); 
        }
    }

    protected IEnumerator WaitForTime()
    {
        yield return new WaitForSeconds(m_AfterEventWaitTime);
        if (m_OnEventCompleted != null)
        {
            m_OnEventCompleted();
            // Cleared so the callback cannot be called a second time.
            m_OnEventCompleted = null;
        }
    }
}
