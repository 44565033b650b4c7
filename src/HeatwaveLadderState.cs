/*
 * Base for the ladder truck's states. Awake copies the id chosen in the inspector into StateId,
 * and AssignContext keeps a typed reference to the ladder context for subclasses.
 */
using UnityEngine;

public class HeatwaveLadderState : CommonState
{
    [TypeSafeEnum(typeof(eHeatwaveLadderStateId))]
    public string m_HeatwaveLadderStateId;
    protected HeatwaveLadderContext m_HeatwaveLadderContext;
    
    public HeatwaveLadderState()
    : base()
    {
    }

    protected virtual void Awake() {
        StateId = m_HeatwaveLadderStateId;
    }

    /// <summary>
    /// Empty by default. The moving and retracting states override it to change state when a ladder
    /// movement ends.
    /// </summary>
    public virtual void OnLadderMovementCompleted() {
    }

    public override void AssignContext(Context context) {
        base.AssignContext(context);
        if (context is HeatwaveLadderContext ) {
            // Stays null when the assigned context is some other type.
            m_HeatwaveLadderContext = m_CurrentContext as HeatwaveLadderContext;
        }
    }
}
