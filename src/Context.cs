using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State machine over the <c cref="State">States</c> held by its GameObject and children (those
/// under a nested Context belong to that one). Awake assigns this context to them before their
/// own Awake runs.
/// </summary>
public class Context : SubjectObserver
{
    protected List<State> m_States = new List<State>();
    protected State m_CurrentState;
    protected string m_PreviousStateId;

    /// <summary>
    /// Set once the current state has ended without a next state, so it is neither updated nor
    /// ended again.
    /// </summary>
    private bool m_IsCurrentStateEnded;

    public State CurrentState
    {
        get { return m_CurrentState; }
    }

    public string PreviousStateId
    {
        get { return m_PreviousStateId; }
    }

    protected virtual void Awake()
    {
        m_States.Clear();

        foreach (State state in GetComponentsInChildren<State>(true))
        {
            if (GetOwner(state) == this)
            {
                m_States.Add(state);
                state.AssignContext(this);
            }
        }
    }

    protected virtual void Update()
    {
        if (m_CurrentState == null || m_IsCurrentStateEnded)
        {
            return;
        }

        m_CurrentState.UpdateState();

        if (m_CurrentState != null && !m_IsCurrentStateEnded && m_CurrentState.IsDone)
        {
            string nextStateId = m_CurrentState.GetNextStateId();

            if (string.IsNullOrEmpty(nextStateId))
            {
                m_IsCurrentStateEnded = true;
                m_CurrentState.OnEnd();
            }
            else
            {
                SetCurrentState(nextStateId);
            }
        }
    }

    /// <summary>
    /// Ends the current state and begins the one with this id at once. An unknown id leaves no
    /// current state.
    /// </summary>
    public virtual void SetCurrentState(string stateId)
    {
        State previousState = m_CurrentState;

        if (previousState != null)
        {
            m_PreviousStateId = previousState.StateId;

            if (!m_IsCurrentStateEnded)
            {
                previousState.OnEnd();
            }
        }

        m_CurrentState = GetState(stateId);
        m_IsCurrentStateEnded = false;

        if (m_CurrentState != null)
        {
            m_CurrentState.IsDone = false;
            m_CurrentState.OnBegin();
        }
    }

    /// <summary>
    /// Ids are read when asked for, since states set them in their own Awake.
    /// </summary>
    public State GetState(string stateId)
    {
        if (string.IsNullOrEmpty(stateId))
        {
            return null;
        }

        for (int i = 0; i < m_States.Count; i++)
        {
            if (m_States[i] != null && m_States[i].StateId == stateId)
            {
                return m_States[i];
            }
        }

        return null;
    }

    private static Context GetOwner(State state)
    {
        for (Transform parent = state.transform; parent != null; parent = parent.parent)
        {
            Context context = parent.GetComponent<Context>();
            if (context != null)
            {
                return context;
            }
        }

        return null;
    }
}
