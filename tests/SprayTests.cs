using Xunit;

/// <summary>
/// The Spray minigame (Heatwave's bot form) from the start program's start: a player who bought Heatwave has the third
/// mission active, [SPRAY LIFT], and picks Heatwave and Blades. The level is seen whole (world = screen - (960, 540));
/// Heatwave stands at world (0, -400) and three fires burn at (-400, 100), (0, 200) and (400, 100), the middle one
/// spreading to the others while it is full. A finger kept moving on a fire puts it out in about 4 s.
/// </summary>
public class SprayTests
{
    const string PROGRESSION = "{\"RescueBots_Progression\": \"{\\\"CompletedCount\\\":2,\\\"BossCountdown\\\":-1,\\\"LastCompletedDisaster\\\":\\\"VOLCANO\\\","
        + "\\\"ActiveMissions\\\":[{\\\"MissionType\\\":\\\"RescueBots.Progression.MissionData\\\",\\\"DisasterType\\\":\\\"{0}\\\","
        + "\\\"MissionId\\\":\\\"M3\\\",\\\"Requirements\\\":[\\\"SPRAY\\\",\\\"LIFT\\\"]}]}\"}";
    // The disaster's button, the team, the spray on the hazard map, the slider, Heatwave's walk in; the fires are full.
    const string TO_SPRAY = PlayerProcess.FIRST_START + "wait 12\ntap {0} 640\nwait 4\npress Heatwave\nwait 1\npress Blades\nwait 2\npress Play\nwait 3\n"
        + "press Hazard1\nwait 2\ndrag 1660 240 1660 840 0.5\nwait 10\n";
    // A slow drag held on each fire, the source in the middle first.
    const string FIRE1 = "drag 540 620 580 660 5\nwait 1\n", FIRE2 = "drag 940 720 980 760 5\nwait 1\n", FIRE3 = "drag 1340 620 1380 660 5\nwait 1\n";
    const string FLAMES = "_SPRAY/Fires/Fire{0}/Flames";

    static string Play(string disaster, string button, string commands)
    {
        string data = PlayerProcess.NewDataFolder(PROGRESSION.Replace("{0}", disaster));
        return PaidPlayer.Run(data, TO_SPRAY.Replace("{0}", button) + commands, "HEATWAVE");
    }

    static void AssertFlames(string screen, params bool[] burning)
    {
        for (int i = 0; i < burning.Length; i++)
        {
            Assert.Equal(burning[i], screen.Contains(string.Format(FLAMES, i + 1)));
        }
    }

    [Fact]
    public void PuttingOutEveryFireCompletesTheSprayBackOnTheHazardMap()
    {
        string output = Play("EARTHQUAKE", "960", "show\n" + FIRE2 + "show\n" + FIRE1 + "show\n" + FIRE3 + "wait 8\npress Hazard1\npress Hazard2\nquit\n");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Spray, Disaster: Earthquake}", output);
        Assert.Equal(4, screens.Length);
        AssertFlames(screens[1], true, true, true);
        AssertFlames(screens[2], true, false, true);
        AssertFlames(screens[3], false, false, true);
        Assert.True(output.IndexOf("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP") > output.LastIndexOf("[MiniGame/PausePanel/Pause]"));
        Assert.Contains("press Hazard1: ignored", output);
        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Lift, Disaster: Earthquake}", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AFirePutOutBesideTheBurningSourceFlaresUpAgain()
    {
        string output = Play("WILDFIRE", "660", FIRE1 + "show\nwait 20\nshow\nquit\n");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Spray, Disaster: Wildfire}", output);
        Assert.Equal(3, screens.Length);
        AssertFlames(screens[1], false, true, true);
        AssertFlames(screens[2], true, true, true);
        Assert.DoesNotContain("GO_TO_HAZARD_MAP", output);
    }
}
