/*
 * Initialize records the panel's local position as its shown place and moves it to the hidden
 * place. This happens once, from Awake or the first Move, whichever runs first. Show and each Hide
 * overload go through Move. Move stops any slide in progress and plays the sound, then either
 * starts the Moving coroutine or snaps into place. Both paths end in OnMoveComplete.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Panel that slides between its shown place (where it stands in the scene) and a hidden place
/// m_HiddenOffset away from it. It starts hidden. PanelAnimationComplete is called with IsHidden
/// each time a Show or Hide ends.
/// </summary>
public class UIPanel : MonoBehaviour
{
    [SerializeField]
    protected Vector3 m_HiddenOffset = new Vector3(0f, -1000f, 0f);

    [SerializeField]
    protected float m_AnimationTime = 0.4f;

    [SerializeField]
    protected float m_Delay = 0f;

    [SerializeField]
    protected string m_ShowSFX;

    [SerializeField]
    protected string m_HideSFX;

    public Action<bool> PanelAnimationComplete;

    private Vector3 m_ShownPosition;
    private bool m_IsHidden = true;
    private bool m_IsInitialized = false;
    private Coroutine m_Moving;

    public bool IsHidden
    {
        get { return m_IsHidden; }
    }

    protected virtual void Awake()
    {
        Initialize();
    }

    public void Show(bool playSFX = true, bool animate = true, bool useDelay = true)
    {
        Move(false, playSFX ? m_ShowSFX : null, animate ? m_AnimationTime : 0f, useDelay ? m_Delay : 0f);
    }

    public void Hide(bool playSFX = true, bool animate = true, bool useDelay = true)
    {
        Move(true, playSFX ? m_HideSFX : null, animate ? m_AnimationTime : 0f, useDelay ? m_Delay : 0f);
    }

    /// <summary>
    /// Hides over the given time, without sound or delay; 0 hides at once.
    /// </summary>
    public void Hide(float time)
    {
        Move(true, null, time, 0f);
    }

    private void Initialize()
    {
        if (!m_IsInitialized)
        {
            m_IsInitialized = true;
            m_ShownPosition = transform.localPosition;
            transform.localPosition = m_ShownPosition + m_HiddenOffset;
        }
    }

    private void Move(bool hide, string sfx, float time, float delay)
    {
        Initialize();
        // IsHidden takes its new value at once, before the slide, delay included, has finished.
        m_IsHidden = hide;

        if (m_Moving != null)
        {
            // A stopped slide never reaches OnMoveComplete, so only the latest Show or Hide
            // reports completion.
            StopCoroutine(m_Moving);
            m_Moving = null;
        }

        if (!string.IsNullOrEmpty(sfx))
        {
            AudioManager.Instance.PlaySFX(sfx);
        }

        Vector3 target = hide ? m_ShownPosition + m_HiddenOffset : m_ShownPosition;

        // An inactive object cannot run a coroutine, so it is placed and reported at once.
        if ((time > 0f || delay > 0f) && gameObject.activeInHierarchy)
        {
            m_Moving = StartCoroutine(Moving(target, time, delay));
        }
        else
        {
            transform.localPosition = target;
            OnMoveComplete();
        }
    }

    private IEnumerator Moving(Vector3 target, float time, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        // Starting from the current position lets an interrupted slide carry on from wherever it
        // stopped.
        Vector3 start = transform.localPosition;

        for (float elapsed = 0f; elapsed < time; elapsed += Time.deltaTime)
        {
            float ratio = elapsed / time;
            // The ease-out curve ratio*(2-ratio) covers 0.75 of the distance when half the time
            // has passed.
            transform.localPosition = Vector3.Lerp(start, target, ratio * (2f - ratio));
            yield return null;
        }

        // The loop stops once elapsed reaches time, before the ratio hits 1, so the final place is
        // set here.
        transform.localPosition = target;
        m_Moving = null;
        OnMoveComplete();
    }

    private void OnMoveComplete()
    {
        Action<bool> onComplete = PanelAnimationComplete;
        if (onComplete != null)
        {
            onComplete(m_IsHidden);
        }
    }
}
