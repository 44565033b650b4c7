using System.Linq;
using Xunit;

/// <summary>
/// The first boss's spray from the start program's start, for a player who bought Heatwave: from the saved progression of
/// BossTests with MORBOTS [SPRAY LIFT] active, MORBOTS is tapped, the intro video plays, the spray is picked on the hazard
/// map and the slider dragged. Heatwave walks on the left; morbots fly in on three lines (world y -300, -50, 200) and shoot
/// from about x 300 to 450. A finger held on a line sprays its morbot until it is stunned and the next one flies in; when
/// the whole pool (config MORBOT_NB_MORBOT_TO_STUN, 10) is stunned, the hazard map opens again with the spray completed.
/// The level is seen whole (world = screen - (960, 540)).
/// </summary>
public class MorbotsSprayTests
{
    static readonly string FIRST_BOSS = PlayerProcess.FirstBossSave("SPRAY", "LIFT");
    const string TO_SPRAY = PlayerProcess.FIRST_START + "wait 12\ntap 1560 640\nwait 13\npress Hazard1\nwait 2\ndrag 1660 240 1660 840 0.5\nwait 4\n";
    // A finger held on each line in turn (the first touch on a morbot waits a moment before it sprays: 6 s are enough).
    const string ROUND = "drag 1260 240 1360 240 6\nwait 0.5\ndrag 1260 490 1360 490 6\nwait 0.5\ndrag 1260 740 1360 740 6\nwait 0.5\n";

    static string Rounds(int count)
    {
        return string.Concat(Enumerable.Repeat(ROUND, count));
    }

    static int Count(string text, string part)
    {
        return text.Split(part).Length - 1;
    }

    [Fact]
    public void HeatwaveStunsEveryMorbotAndTheSprayIsCompletedOnTheHazardMap()
    {
        string data = PlayerProcess.NewDataFolder(FIRST_BOSS);

        string output = PaidPlayer.Run(data, TO_SPRAY + "show\n" + Rounds(2) + "show\n" + Rounds(3) + "wait 10\npress Hazard1\npress Hazard2\nquit\n", "HEATWAVE");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Spray, Disaster: Morbots}", output);
        Assert.Equal(3, screens.Length);
        Assert.Equal(3, Count(screens[1], "/MORBOTS_SPRAY/Morbots/Morbot"));
        Assert.Equal(0, Count(screens[1], "/Lit"));
        Assert.InRange(Count(screens[2], "/MORBOTS_SPRAY/ProgressionBar/"), 3, 9);
        Assert.DoesNotContain("GO_TO_HAZARD_MAP", screens[0] + screens[1]);
        Assert.Contains("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP", screens[2]);
        Assert.Contains("press Hazard1: ignored", screens[2]);
        Assert.Contains("press Hazard2: fired", screens[2]);
        Assert.DoesNotContain("Exception", output);
    }
}
