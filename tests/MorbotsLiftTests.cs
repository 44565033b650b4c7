using Xunit;

/// <summary>
/// The first boss's lift from the start program's start: from the saved progression of BossTests, MORBOTS [LIFT RACE] is
/// tapped, the intro video plays, the lift is picked on the hazard map and the slider dragged; the helicopter carries
/// both hurt morbots (world 0, -300 and 400, -300) to the hole (-600, -300), and the hazard map opens again with the
/// lift completed and the race still to play. The level is seen whole (world = screen - (960, 540)).
/// </summary>
public class MorbotsLiftTests
{
    static readonly string FIRST_BOSS = PlayerProcess.FirstBossSave("LIFT", "RACE");
    const string TO_LIFT = PlayerProcess.FIRST_START + "wait 12\ntap 1560 640\nwait 13\npress Hazard1\nwait 2\ndrag 1660 240 1660 840 0.5\nwait 4\n";
    // The helicopter (at world -400, 100 after its intro) over the first morbot, to the hole, over the second, to the hole.
    const string CARRY_BOTH = "drag 560 640 960 540 1\nwait 5\nshow\ndrag 960 540 360 540 1\nwait 6\ndrag 360 540 1360 540 1\nwait 5\n"
        + "drag 1360 540 360 540 1\nwait 3\nshow\n";

    [Fact]
    public void TheHelicopterCarriesEveryMorbotToTheHoleAndTheLiftIsCompletedOnTheHazardMap()
    {
        string data = PlayerProcess.NewDataFolder(FIRST_BOSS);

        string output = PlayerProcess.Run(data, TO_LIFT + "show\n" + CARRY_BOTH + "wait 10\npress Hazard1\npress Hazard2\nquit\n");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Lift, Disaster: Morbots}", output);
        Assert.Equal(4, screens.Length);
        Assert.Contains("/MORBOTS_LIFT/Morbots/Anchor1/Morbot", screens[1]);
        Assert.Contains("/MORBOTS_LIFT/Morbots/Anchor2/Morbot", screens[1]);
        Assert.Contains("/MORBOTS_LIFT/Helicopter/Hook/MorbotAnchor/Morbot", screens[2]);
        Assert.Contains("/MORBOTS_LIFT/Morbots/Anchor2/Morbot", screens[2]);
        Assert.Contains("/MORBOTS_LIFT/DropZone/Spot1/Morbot", screens[3]);
        Assert.Contains("/MORBOTS_LIFT/DropZone/Spot2/Morbot", screens[3]);
        Assert.DoesNotContain("GO_TO_HAZARD_MAP", screens[0] + screens[1] + screens[2]);
        Assert.Contains("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP", screens[3]);
        Assert.Contains("press Hazard1: ignored", screens[3]);
        Assert.Contains("press Hazard2: fired", screens[3]);
        Assert.DoesNotContain("GO_TO_MAIN_MENU: HAZARD_MAP", output);
    }
}
