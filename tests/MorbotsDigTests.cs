using System.Linq;
using Xunit;

/// <summary>
/// The Morbots' dig from the start program's start: a player who bought Boulder meets the first boss, MORBOTS [DIG LIFT];
/// the dig is the first hazard. The grid and camera are Dig's (see DigTests): the start tile at screen (701, 864), the tile
/// five rows under it at (280, 216), the end tile at (1316, 216). Reaching it plays the outro (Heatwave's and Chase's
/// payoff, then the water filling the hole) before the hazard map opens again with the dig completed.
/// </summary>
public class MorbotsDigTests
{
    static readonly string FIRST_BOSS = PlayerProcess.FirstBossSave("DIG", "LIFT");
    // The boss's button, the video and the roll-out, the dig, a vehicle's slider, the intro.
    const string TO_DIG = PlayerProcess.FIRST_START + "wait 12\ntap 1560 640\nwait 13\npress Hazard1\nwait 2\ndrag 1660 840 1660 240 0.5\nwait 10\n";
    const string GROUND = "/MORBOTS_DIG/Controller/Grid/Tile_";

    static int Undug(string screen)
    {
        return PlayerProcess.CountLines(screen, GROUND, "/Ground");
    }

    [Fact]
    public void DiggingToTheEndTilePlaysTheOutroAndCompletesTheDigOnTheHazardMap()
    {
        string data = PlayerProcess.NewDataFolder(FIRST_BOSS);
        string output = PaidPlayer.Run(data, TO_DIG + "show\ndrag 701 864 280 216 1\nwait 12\ndrag 280 216 1316 216 2\nwait 6\nshow\n"
            + "wait 30\npress Hazard1\npress Hazard2\nquit\n", "BOULDER");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Dig, Disaster: Morbots}", output);
        Assert.Equal(3, screens.Length);
        Assert.Contains("/MORBOTS_DIG/Controller/BoulderLoader/Boulder", screens[1]);
        Assert.Equal(46, Undug(screens[1]));
        Assert.Equal(39, Undug(screens[2]));
        Assert.DoesNotContain("GO_TO_HAZARD_MAP", screens[0] + screens[1]);
        Assert.Contains("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP", output);
        Assert.Contains("press Hazard1: ignored", output);
        Assert.Contains("press Hazard2: fired", output);
        Assert.DoesNotContain("Exception", output);
    }
}
