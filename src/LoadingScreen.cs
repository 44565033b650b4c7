using UnityEngine;
using System.Collections.Generic;
using System;

public class LoadingScreen : MonoBehaviour
{
    // The reason for this boolean declaring here rather than in the AnimatedLoadingScreen class is that
    // there is the possibility of fading screen BG or thing which would render animation disabler approach useless
    [SerializeField]
    protected bool m_DestroyOnHidden;
    public bool DestroyOnHidden
    {
        get
        {
            return m_DestroyOnHidden;
        }
    }

    /// <summary>
    /// This is the show delegate received via the Show method. It is invoked once the screen is shown and then cleared.
    /// </summary>
    protected Action m_ShowDelegate;

    /// <summary>
    /// This is the hide delegate received via the Hide method. It is invoked once the screen is hidden and then cleared.
    /// </summary>
    protected Action m_HideDelegate;

    protected bool m_IsBusy;
    public virtual bool IsBusy
    {
        get
        {
            return m_IsBusy;
        }
        set
        {
            m_IsBusy = value;
        }
    }

    [SerializeField]
    protected bool m_DeactivateAfterLoading = true;

    protected Dictionary<string, object> m_FlowParameters;

    protected virtual void Awake()
    {

    }

    protected virtual void OnDestroy()
    {
        m_ShowDelegate = null;
        m_HideDelegate = null;
    }

    public virtual void Show(Action show = null, Dictionary<string, object> flowParameters = null)
    {
        m_FlowParameters = flowParameters;
        m_ShowDelegate += show;
        gameObject.SetActive(true);
        IsBusy = true;
        StartShowSequence();
    }

    public virtual void Hide(Action hide = null)
    {
        m_HideDelegate += hide;
        IsBusy = true;
        StartHideSequence();
    }

    protected virtual void StartShowSequence()
    {
        OnShowSequenceStarted();
    }

    protected virtual void OnShowSequenceStarted()
    {
        OnShown();
    }

    protected virtual void StartHideSequence()
    {
        OnHidingSequenceStarted();
    }

    protected virtual void OnHidingSequenceStarted()
    {
        OnHidden();
    }

    protected virtual void OnShown()
    {
        m_IsBusy = false;
        if (m_ShowDelegate != null)
        {
            m_ShowDelegate();
            m_ShowDelegate = null;
        }
    }

    protected virtual void OnHidden()
    {
        if (m_HideDelegate != null)
        {
            m_HideDelegate();
            m_HideDelegate = null;
        }
        m_IsBusy = false;
        if (m_DeactivateAfterLoading)
        {
            gameObject.SetActive(false);
        }
        if (m_DestroyOnHidden)
        {
            DestroyLoadingScreen();
        }
    }

    protected virtual void DestroyLoadingScreen()
    {
        Destroy(gameObject);
    }

}
