/// <summary>
/// Type-safe enum of the six ladder truck state ids, each a static instance. The implicit string
/// conversion lets a string be used wherever a state id is expected, and it delegates the lookup to
/// TypeSafeEnum.ImplicitOperator.
/// </summary>
public class eHeatwaveLadderStateId : TypeSafeEnum {
    
    public eHeatwaveLadderStateId() : base() {
    }
    
    public static implicit operator eHeatwaveLadderStateId(string value) {
        // The as-cast yields null if the lookup returns an instance of another enum type.
        return TypeSafeEnum.ImplicitOperator(value) as eHeatwaveLadderStateId;
    }
    
    public static readonly eHeatwaveLadderStateId IDLE_STATE = new eHeatwaveLadderStateId();
    public static readonly eHeatwaveLadderStateId MOVING_STATE = new eHeatwaveLadderStateId();
    public static readonly eHeatwaveLadderStateId RETRACTING_STATE = new eHeatwaveLadderStateId();
    public static readonly eHeatwaveLadderStateId MOUNTING_STATE = new eHeatwaveLadderStateId();
    public static readonly eHeatwaveLadderStateId INTRO_STATE = new eHeatwaveLadderStateId();
    public static readonly eHeatwaveLadderStateId OUTRO_STATE = new eHeatwaveLadderStateId();
}
