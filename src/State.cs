using System;
using System.Collections;
using TelraTia.Extensions;

/// <summary>
/// A state of a <c cref="Context">Context</c>. The context calls OnBegin when it enters the
/// state, UpdateState every frame while it is current, and OnEnd when it leaves; once IsDone is
/// set the context moves to GetNextStateId().
/// </summary>
public class State : SubjectObserver
{
    protected string m_StateId;
    protected string m_NextStateID;
    protected bool m_IsDone;
    protected Context m_CurrentContext;
    protected Action m_OnStateDone;

    public string StateId
    {
        get { return m_StateId; }
        set { m_StateId = value; }
    }

    public string NextStateID
    {
        get { return m_NextStateID; }
        set { m_NextStateID = value; }
    }

    public bool IsDone
    {
        get { return m_IsDone; }
        set { m_IsDone = value; }
    }

    public Context CurrentContext
    {
        get { return m_CurrentContext; }
        set { AssignContext(value); }
    }

    /// <summary>
    /// Called by OnEnd each time the state ends.
    /// </summary>
    public Action OnStateDone
    {
        get { return m_OnStateDone; }
        set { m_OnStateDone = value; }
    }

    public virtual void AssignContext(Context context)
    {
        m_CurrentContext = context;
    }

    public virtual void OnBegin()
    {
    }

    public virtual void UpdateState()
    {
    }

    public virtual void OnEnd()
    {
        if (m_OnStateDone != null)
        {
            m_OnStateDone();
        }
    }

    public virtual string GetNextStateId()
    {
        return m_NextStateID;
    }

    protected StoppableCoroutine StartStoppableCoroutine(IEnumerator routine, bool isHandlingPauseManager = false)
    {
        return MonoBehaviourExtensions.StartStoppableCoroutine(this, routine, isHandlingPauseManager);
    }
}
