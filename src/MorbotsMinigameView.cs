/// <summary>
/// The morbots minigame's switch that plays the final boss's outro whatever the mission.
/// </summary>
public static class MorbotsMinigameView
{
	public static bool IsForcingFinalBoss { get; set; }
}
