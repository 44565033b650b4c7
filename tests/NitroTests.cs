using System.Linq;
using Xunit;

/// <summary>
/// The Nitro minigame (Bumblebee's vehicle form) from the start program's start, for a player who has bought
/// Bumblebee: a mission of VOLCANO asks [HOOK NITRO], the team is Blades and Bumblebee. Screen points are those of a
/// 1920x1080 screen; the level is seen whole (world = screen - (960, 540)). Each step presses the boost button and taps
/// where the nitro crosses the slow-motion band (world (-150, 100)).
/// </summary>
public class NitroTests
{
    // A player past the first two missions (so no longer limited to Blades and Chase), with VOLCANO [HOOK NITRO] active.
    const string PREFS = "{\"RescueBots_Progression\": \"{\\\"CompletedCount\\\":2,\\\"BossCountdown\\\":-1,\\\"ActiveMissions\\\":[{"
        + "\\\"MissionType\\\":\\\"RescueBots.Progression.MissionData\\\",\\\"DisasterType\\\":\\\"VOLCANO\\\",\\\"MissionId\\\":\\\"M3\\\","
        + "\\\"Requirements\\\":[\\\"HOOK\\\",\\\"NITRO\\\"]}]}\"}";
    const string TO_NITRO = PlayerProcess.FIRST_START + "wait 12\ntap 360 640\nwait 4\npress Blades\nwait 2\npress Bumblebee\nwait 2\npress Play\nwait 3\n"
        + "press Hazard2\nwait 2\ndrag 1660 840 1660 240 0.5\nwait 4\n";
    const string BOOST_AND_TAP_NITRO = "press Tap\ntap 810 640\n";
    // The same boosts, with taps far below the nitro's path.
    const string BOOST_ONLY = "press Tap\ntap 810 240\n";
    const string LIT = "NITRO/ProgressionBar/Objective";

    static string Play(string commands, params string[] paid)
    {
        string data = PlayerProcess.NewDataFolder(PREFS);
        return PaidPlayer.Run(data, TO_NITRO + commands, paid);
    }

    static string Steps(string step, int count)
    {
        return string.Concat(Enumerable.Repeat(step, count));
    }

    static int LitIcons(string screen)
    {
        return PlayerProcess.CountLines(screen, LIT, "/Lit");
    }

    [Fact]
    public void BoostingAndTappingFiveNitrosCompletesTheNitroOnTheHazardMap()
    {
        string output = Play(Steps(BOOST_AND_TAP_NITRO, 120) + "show\n" + Steps(BOOST_AND_TAP_NITRO, 96) + "show\nwait 8\npress Hazard2\npress Hazard1\nquit\n", "BUMBLEBEE");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Contains("press Bumblebee: fired", output);
        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Nitro, Disaster: Volcano}", output);
        Assert.Contains("[Flow] action GO_TO_MINI_GAME: TRANSFORMATION_POPUP -> MINI_GAME", output);
        Assert.Equal(3, screens.Length);
        Assert.InRange(LitIcons(screens[1]), 1, 4);
        Assert.Equal(5, LitIcons(screens[2]));
        // Once the fifth nitro is in, the boost button takes no more taps.
        Assert.EndsWith("press Tap: ignored", screens[1].TrimEnd());
        string after = output.Substring(output.IndexOf("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP"));
        Assert.Contains("press Hazard2: ignored", after);
        Assert.Contains("press Hazard1: fired", after);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ANitroNotTappedFliesPastAndComesBack()
    {
        string output = Play(Steps(BOOST_ONLY, 90) + "show\n" + Steps(BOOST_AND_TAP_NITRO, 40) + "show\nquit\n", "BUMBLEBEE");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Equal(3, screens.Length);
        Assert.Equal(0, LitIcons(screens[1]));
        Assert.Equal(1, LitIcons(screens[2]));
        Assert.DoesNotContain("GO_TO_HAZARD_MAP", output);
    }
}
