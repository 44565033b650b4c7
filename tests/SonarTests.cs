using System.Linq;
using Xunit;

/// <summary>
/// Boulder's Sonar, played from the start program's start by a player who bought Boulder: EARTHQUAKE [SONAR]. The grid
/// under the ground has two broken connections, each opening the way to one of two generators; the tutorial's hand
/// repairs the first itself, a tap on the second (world (0, -390)) repairs it. Screen points are those of a 1920x1080
/// screen; the level is seen whole (world = screen - (960, 540)).
/// </summary>
public class SonarTests
{
    // The saved progression of a player whose active mission asks for the Sonar in the earthquake.
    const string MISSION = "{\"RescueBots_Progression\": \"{\\\"CompletedCount\\\":2,\\\"BossCountdown\\\":-1,\\\"ActiveMissions\\\":[{"
        + "\\\"MissionType\\\":\\\"RescueBots.Progression.MissionData\\\",\\\"DisasterType\\\":\\\"EARTHQUAKE\\\",\\\"MissionId\\\":\\\"M3\\\","
        + "\\\"Requirements\\\":[\\\"SONAR\\\"]}]}\"}";
    // EARTHQUAKE's button (world (0, 100)), Boulder, the sonar on the hazard map, the slider, and the tutorial's repair.
    const string TO_SONAR = PlayerProcess.FIRST_START + "wait 12\ntap 960 640\nwait 4\npress Boulder\nwait 2\npress Play\nwait 3\n"
        + "press Hazard1\nwait 2\ndrag 1660 240 1660 840 0.5\nwait 21\nshow\n";
    const string REPAIR = "tap 960 150\nwait 12\nshow\nwait 10\n";
    const string LIT = "EARTHQUAKE_SONAR/ProgressionBar/Objective";

    static string Play(string commands)
    {
        string data = PlayerProcess.NewDataFolder(MISSION);
        return PaidPlayer.Run(data, TO_SONAR + commands + "quit\n", "BOULDER");
    }

    static int[] LitIcons(string output)
    {
        return PlayerProcess.MinigameScreens(output).Skip(1)
            .Select(screen => PlayerProcess.CountLines(screen, LIT, "/Lit")).ToArray();
    }

    [Fact]
    public void RepairingEveryBrokenConnectionPowersTheGridAndCompletesTheEarthquake()
    {
        string output = Play(REPAIR);

        Assert.Contains("press Boulder: fired", output);
        Assert.Contains("[Amplitude] logEvent Bots.Selected {Bot: Boulder}", output);
        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Sonar, Disaster: Earthquake}", output);
        Assert.Equal(new[] { 1, 2 }, LitIcons(output.Substring(0, output.IndexOf("[Flow] action GO_TO_HAZARD_MAP"))));
        Assert.Contains("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP", output);
        Assert.Contains("[Amplitude] logEvent Disaster.Completed {Disaster: Earthquake", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ATapFarFromTheBrokenConnectionRepairsNothing()
    {
        string output = Play("tap 1700 900\nwait 20\nshow\n" + REPAIR);

        Assert.Equal(new[] { 1, 1, 2 }, LitIcons(output.Substring(0, output.IndexOf("[Flow] action GO_TO_HAZARD_MAP"))));
        Assert.DoesNotContain("Exception", output);
    }
}
