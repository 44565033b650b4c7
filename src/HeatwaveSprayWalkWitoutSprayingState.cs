/// <summary>
/// Walking without spraying; all its behaviour comes from HeatwaveSprayWalkState.
/// </summary>
public class HeatwaveSprayWalkWitoutSprayingState : HeatwaveSprayWalkState
{
}
