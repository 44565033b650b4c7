/*
 * Tests the first mission stage by stage, each run on a new data folder with a command script
 * joined from the fragments below, then checks its log lines and screen dumps. Each fragment ends
 * in a wait, so the next command lands after the game's animation; TO_LIFT and FIRST_MISSION are
 * fragments joined in play order. With n shows, MinigameScreens returns n + 1 parts, holding the
 * dumps at indexes 1 to n.
 */
using System.IO;
using Xunit;

/// <summary>
/// The first mission of a new player, a job a test, each run from the start program's start: the disaster map,
/// character selection, the hazard map, the transformation slider, Lift, and the mission's end.
/// Screen points are those of a 1920x1080 screen; the Lift level is seen whole (world = screen - (960, 540)).
/// </summary>
public class MissionLoopTests
{
    // The new player's first mission is AVALANCHE's lift: tap its button (world 300, 100) once the map takes taps.
    const string CHOOSE = PlayerProcess.FIRST_START + "wait 12\ntap 1260 640\nwait 4\n";
    /// <summary>
    /// Blades is the only bot pressed before Play rolls out.
    /// </summary>
    const string EQUIP_AND_PLAY = "press Blades\nwait 2\npress Play\nwait 3\n";
    const string PICK_LIFT = "press Hazard1\nwait 2\n";
    /// <summary>
    /// On screen x 1660 from y 240 to 840, that is world (700, -300) to (700, 300).
    /// </summary>
    const string TRANSFORM = "drag 1660 240 1660 840 0.5\nwait 4\n";
    // The helicopter (at world -400, 100 after its intro) over the first human (0, -300), then over the drop zone (-600, -300).
    const string LIFT_FIRST = "drag 560 640 960 540 1\nwait 5\n";
    /// <summary>
    /// From the human's x of 0 to the drop zone's x of -600, which is screen x 360.
    /// </summary>
    const string DROP_FIRST = "drag 960 540 360 540 1\nwait 6\n";
    /// <summary>
    /// Out to world x 400 and back to the drop zone's -600; the wait of 10 covers the mission's end
    /// and the return to the disaster map.
    /// </summary>
    const string CARRY_SECOND = "drag 360 540 1360 540 1\nwait 5\ndrag 1360 540 360 540 1\nwait 10\n";
    const string TO_LIFT = CHOOSE + EQUIP_AND_PLAY + PICK_LIFT + TRANSFORM;
    // The whole mission, to the hazard map's return to the disaster map.
    internal const string FIRST_MISSION = TO_LIFT + LIFT_FIRST + DROP_FIRST + CARRY_SECOND;

    [Fact]
    public void ChoosingTheDisasterOpensCharacterSelectionWithBladesOnly()
    {
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), CHOOSE + "show\nquit\n");

        Assert.Contains("[Flow] view CHARACTER_SELECTION OPENED", output);
        Assert.Contains("/PanelBlades/Blades]", output);
        Assert.DoesNotContain("/PanelChase/Chase]", output);
    }

    [Fact]
    public void EquipAndPlayRollOutToTheHazardMapWithTheLift()
    {
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), CHOOSE + EQUIP_AND_PLAY + "show\nquit\n");

        Assert.Contains("[Amplitude] logEvent Bots.Selected {Bot: Blades}", output);
        Assert.Contains("[Flow] action GO_TO_ROLL_OUT: CHARACTER_SELECTION -> HAZARD_MAP", output);
        Assert.Contains("[HazardMap/Hazard1]", output);
        Assert.DoesNotContain("[HazardMap/Hazard2]", output);

        // A second run goes one step further and picks the hazard.
        output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), CHOOSE + EQUIP_AND_PLAY + PICK_LIFT + "quit\n");
        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Lift, Disaster: Avalanche}", output);
        Assert.Contains("[Flow] view TRANSFORMATION_POPUP OPENED", output);
    }

    [Fact]
    public void TheSliderTransformsOnlyWhenDraggedToItsEnd()
    {
        string start = CHOOSE + EQUIP_AND_PLAY + PICK_LIFT;

        // 240 to 500 covers 260 of the 600 units that TRANSFORM drags.
        string shortDrag = PlayerProcess.Run(PlayerProcess.NewDataFolder(), start + "drag 1660 240 1660 500 0.5\nwait 3\nquit\n");
        Assert.Contains("[Flow] view TRANSFORMATION_POPUP OPENED", shortDrag);
        Assert.DoesNotContain("GO_TO_MINI_GAME", shortDrag);

        // The second drag starts where the first one stopped and ends at 800, and the test expects
        // the slider to transform after it.
        string fullDrag = PlayerProcess.Run(PlayerProcess.NewDataFolder(), start + "drag 1660 240 1660 500 0.5\nwait 1\ndrag 1660 500 1660 800 0.5\nwait 3\nquit\n");
        Assert.Contains("[Flow] action GO_TO_MINI_GAME: TRANSFORMATION_POPUP -> MINI_GAME", fullDrag);
        Assert.Contains("[Flow] view MINI_GAME OPENED", fullDrag);
    }

    [Fact]
    public void LiftCarriesAHumanToTheDropZone()
    {
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), TO_LIFT + "show\n" + LIFT_FIRST + "show\n" + DROP_FIRST + "show\nquit\n");
        string[] screens = PlayerProcess.MinigameScreens(output);

        // The part before the first show, then the human at its anchor, on the hook and in Spot1.
        Assert.Equal(4, screens.Length);
        Assert.Contains("/AVALANCHE_LIFT/Humans/Anchor1/Human", screens[1]);
        Assert.Contains("/AVALANCHE_LIFT/Helicopter/Hook/HumanAnchor/Human", screens[2]);
        Assert.Contains("/AVALANCHE_LIFT/DropZone/Spot1/Human", screens[3]);
        Assert.DoesNotContain("GO_TO_HAZARD_MAP", output);
    }

    [Fact]
    public void WhilePausedADragMovesNothingAndATapOnTheOverlayResumes()
    {
        string paused = "press Pause\nwait 1\n";
        // The paused drag leaves the helicopter at screen (560, 640), so the second LIFT_FIRST,
        // after the tap on the overlay, starts from where it still hovers.
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), TO_LIFT + paused + LIFT_FIRST + "show\n" + paused + "tap 960 540\nwait 2\n" + LIFT_FIRST + "show\nquit\n");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Equal(3, screens.Length);
        Assert.Contains("/AVALANCHE_LIFT/Humans/Anchor1/Human", screens[1]);
        Assert.Contains("/AVALANCHE_LIFT/Helicopter/Hook/HumanAnchor/Human", screens[2]);
        // LastIndexOf compares the last of each event, so a resume has to be logged after the
        // second pause.
        Assert.True(output.LastIndexOf("logEvent ContinueButton.Tapped") > output.LastIndexOf("logEvent PauseButton.Tapped"));
    }

    [Fact]
    public void ADropAwayFromTheZoneLeavesTheHumanOnTheHook()
    {
        // The drop point, screen (1700, 640), is world (740, 100), far from the zone at x -600.
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), TO_LIFT + LIFT_FIRST + "drag 960 540 1700 640 1\nwait 5\nshow\nquit\n");

        Assert.Contains("/AVALANCHE_LIFT/Helicopter/Hook/HumanAnchor/Human", output);
        Assert.DoesNotContain("/DropZone/Spot", output);
    }

    [Fact]
    public void TheMissionCompletesIsSavedAndTheNextStartShowsTheNextMissions()
    {
        string data = PlayerProcess.NewDataFolder();

        string output = PlayerProcess.Run(data, FIRST_MISSION + "wait 10\nquit\n");
        Assert.Contains("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP", output);
        Assert.Contains("[Amplitude] logEvent Disaster.Completed {Disaster: Avalanche", output);
        Assert.Contains("[Flow] action GO_TO_MAIN_MENU: HAZARD_MAP -> MAIN_MENU", output);
        Assert.Contains("[Amplitude] logEvent Disaster.Payoff.Completed {Disaster: Avalanche}", output);
        Assert.Contains("\\\"CompletedCount\\\":1", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));

        // A run on the same folder with only quit shows what the first run saved.
        string next = PlayerProcess.Run(data, "quit\n");
        Assert.Equal("active missions: VOLCANO M2 [HOOK RACE]", PlayerProcess.Line(next, "active missions:"));
    }
}
