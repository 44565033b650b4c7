/*
 * State ids, context and states for a liftable object. The context moves between idle, lifting,
 * dropping and dropped on request, and each state reports whether the object may be moved. Among
 * the states shown, only the idle state allows it.
 */
using UnityEngine;

public class eObjectToLiftStateId : TypeSafeEnum {
    public static implicit operator eObjectToLiftStateId(string value) { return ImplicitOperator(value) as eObjectToLiftStateId; }

    public static readonly eObjectToLiftStateId IDLE_STATE = new eObjectToLiftStateId ();
    public static readonly eObjectToLiftStateId LIFTING_STATE = new eObjectToLiftStateId ();
    public static readonly eObjectToLiftStateId DROPPING_STATE = new eObjectToLiftStateId ();
    public static readonly eObjectToLiftStateId DROPPED_STATE = new eObjectToLiftStateId ();
}

public class ObjectToLiftContext : Context {
    public virtual void Init()
    {
        // Always starts from idle, including when called again through ResetObject.
        SetCurrentState(eObjectToLiftStateId.IDLE_STATE);
    }

    public virtual void OnObjectLifting()
    {
        // With a current state, the change is requested through its NextStateID and IsDone rather
        // than made now; with none, the lifting state is set directly.
        if (CurrentState != null)
        {
            CurrentState.NextStateID = eObjectToLiftStateId.LIFTING_STATE;
            CurrentState.IsDone = true;
        }
        else
        {
            SetCurrentState(eObjectToLiftStateId.LIFTING_STATE);
        }
    }

    public virtual void OnObjectDropping()
    {
        // Same request-or-set pattern as OnObjectLifting.
        if (CurrentState != null)
        {
            CurrentState.NextStateID = eObjectToLiftStateId.DROPPING_STATE;
            CurrentState.IsDone = true;
        }
        else
        {
            SetCurrentState(eObjectToLiftStateId.DROPPING_STATE);
        }
    }

    public virtual void OnObjectDropped()
    {
        if (CurrentState != null)
        {
            CurrentState.NextStateID = eObjectToLiftStateId.DROPPED_STATE;
            CurrentState.IsDone = true;
        }
        else
        {
            SetCurrentState(eObjectToLiftStateId.DROPPED_STATE);
        }
    }
}

public class ObjectToLiftState : State {
    [TypeSafeEnum (typeof (eObjectToLiftStateId))]
    public string m_ObjectToLiftStateId;
    protected ObjectToLiftContext m_ObjectToLiftContext;

    protected virtual void Awake()
    {
        // Copies the inspector-selected id into StateId.
        StateId = m_ObjectToLiftStateId;
    }

    public override void AssignContext(Context context)
    {
        base.AssignContext(context);

        // The typed reference is set only for an ObjectToLiftContext; any other context leaves it
        // unchanged.
        if (context is ObjectToLiftContext)
        {
            m_ObjectToLiftContext = m_CurrentContext as ObjectToLiftContext;
        }
    }

    public virtual bool IsMoveable()
    {
        // By default a state is not moveable, and the lifting, dropping and dropped states keep
        // this default.
        return false;
    }
}

public class ObjectToLiftIdleState : ObjectToLiftState {
    public override bool IsMoveable()
    {
        return true;
    }
}

public class ObjectToLiftLiftingState : ObjectToLiftState {
}

public class ObjectToLiftDroppingState : ObjectToLiftState {
}

public class ObjectToLiftDroppedState : ObjectToLiftState {
}
