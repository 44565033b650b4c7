using System.Linq;
using Xunit;

/// <summary>
/// Dig (Boulder's vehicle form) from the start program's start: a player who bought Boulder, past the first two
/// missions, meets VOLCANO [HOOK DIG] and picks Blades and Boulder. The grid is the layout of config DIG_CONFIGS (9x6
/// tiles of 60 units, each row 39 units left of the one above); after the intro's zoom the screen shows it 2.16 pixels
/// a unit around world (0, 0): the start tile (top left) at screen (701, 864), the tile five rows under it at (280, 216)
/// and the end tile, right along that row, at (1316, 216). A tile not yet dug shows its ground.
/// </summary>
public class DigTests
{
    const string SAVE = "{\"RescueBots_Progression\": \"{\\\"CompletedCount\\\":2,\\\"BossCountdown\\\":-1,\\\"ActiveMissions\\\":[{"
        + "\\\"MissionType\\\":\\\"RescueBots.Progression.MissionData\\\",\\\"DisasterType\\\":\\\"VOLCANO\\\",\\\"MissionId\\\":\\\"M3\\\","
        + "\\\"Requirements\\\":[\\\"HOOK\\\",\\\"DIG\\\"]}]}\"}";
    // VOLCANO's button (world -600, 100), the team, the dig (Boulder's, the second hazard), a vehicle's slider, the intro.
    const string TO_DIG = PlayerProcess.FIRST_START + "wait 12\ntap 360 640\nwait 4\npress Blades\nwait 2\npress Boulder\nwait 2\npress Play\nwait 3\n"
        + "press Hazard2\nwait 2\ndrag 1660 840 1660 240 0.5\nwait 10\n";
    const string GROUND = "/VOLCANO_DIG/Controller/Grid/Tile_";
    const string END = "/VOLCANO_DIG/Controller/Grid/Tile_EN(Clone)/Ground";

    static string Play(string commands)
    {
        string data = PlayerProcess.NewDataFolder(SAVE);
        return PaidPlayer.Run(data, TO_DIG + commands + "quit\n", "BOULDER");
    }

    static int Undug(string screen)
    {
        return PlayerProcess.CountLines(screen, GROUND, "/Ground");
    }

    [Fact]
    public void DiggingFromTheStartTileToTheEndTileCompletesTheDigOnTheHazardMap()
    {
        // Down the first column, then right along the bottom row to the end tile.
        string output = Play("show\ndrag 701 864 280 216 1\nwait 12\nshow\ndrag 280 216 1316 216 2\nwait 30\npress Hazard2\n");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Dig, Disaster: Volcano}", output);
        Assert.Equal(3, screens.Length);
        Assert.Contains("/VOLCANO_DIG/Controller/BoulderLoader/Boulder", screens[1]);
        Assert.Equal(46, Undug(screens[1]));
        Assert.Equal(41, Undug(screens[2]));
        Assert.Contains(END, screens[2]);
        Assert.Contains("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP", screens[2]);
        Assert.Contains("press Hazard2: ignored", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void OnlyATileNextToTheBoulderIsDug()
    {
        // The end tile, a blocking tile, and off the grid; then the tile under the start tile, at (617, 734).
        string output = Play("tap 1316 216\ntap 746 734\ntap 100 100\nwait 4\nshow\ntap 617 734\nwait 4\nshow\n");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Equal(3, screens.Length);
        Assert.Equal(46, Undug(screens[1]));
        Assert.Equal(45, Undug(screens[2]));
        Assert.Contains(END, screens[2]);
        Assert.DoesNotContain("GO_TO_HAZARD_MAP", output);
    }

    [Fact]
    public void AWideTileIsNextOnlyToTheTilesAlongItsEdges()
    {
        // Down the first column; then the wide tile right of its foot (two cells, at 410 and 539), then the tile at
        // (798, 216), two cells right of it: the Boulder digs the tile between (668, 216) on the way.
        string output = Play("drag 701 864 280 216 1\nwait 12\nshow\ntap 539 216\nwait 4\ntap 798 216\nwait 4\nshow\n");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Equal(41, Undug(screens[1]));
        Assert.Equal(38, Undug(screens[2]));
    }
}
