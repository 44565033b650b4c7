/*
 * Gives a paying player a save in which the first boss is due, with only the smash mission active,
 * and plays it from the disaster map through the hazard map. It then checks that the flow returns
 * to the main menu, logs the Morbots payoff and prints no exception.
 */
using System.Linq;
using Xunit;

public class BossPayoffTests
{
    // The first boss, asking only Zalvimex Prime's smash; the test marks him paid.
    static readonly string SAVE = PlayerProcess.FirstBossSave("SMASH");

    [Fact]
    public void BeatingTheBossPlaysTheBossMarkerPayoffOnTheDisasterMap()
    {
        string data = PlayerProcess.NewDataFolder(SAVE);
        // string.Join puts "wait 3.2" only between repeats, so the four out-and-back drag pairs
        // are separated by 3.2 s waits and the last pair is followed by the 40 s wait.
        string drives = string.Join("wait 3.2\n", Enumerable.Repeat("drag 960 240 560 240 0.5\nwait 3.2\ndrag 560 240 960 240 0.5\n", 4));

        string output = PaidPlayer.Run(data, PlayerProcess.FIRST_START + "wait 12\ntap 1560 640\nwait 13\npress Hazard1\nwait 2\ndrag 1660 840 1660 240 0.5\nwait 3.1\n"
            + drives + "wait 40\nquit\n", "ZALVIMEX_PRIME");

        Assert.Contains("[Flow] action GO_TO_MAIN_MENU: HAZARD_MAP -> MAIN_MENU", output);
        Assert.Contains("Disaster.Payoff.Completed {Disaster: Morbots}", output);
        Assert.DoesNotContain("Exception", output);
    }
}
