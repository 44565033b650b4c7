/// <summary>
/// A morbot the helicopter carries to the drop zone. Its states are MorbotStates whose ids are
/// eMorbotsLiftStateId values: HURT until the helicopter comes (NEARPULL), pulls (PULL) and hooks
/// it (HOOKED), then DROPPED.
/// </summary>
public class MorbotsLiftContext : MorbotContext
{
	public override void Init()
	{
		SetCurrentState(eMorbotsLiftStateId.HURT_STATE);
	}

	public virtual bool IsNotDropped()
	{
		return m_CurrentState.StateId != eMorbotsLiftStateId.DROPPED_STATE;
	}
}
