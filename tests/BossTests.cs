using Xunit;

/// <summary>
/// The first boss from the start program's start: a player whose saved progression has MORBOTS [LIFT RACE] active (the free
/// Blades and Chase fill it) taps its button on the disaster map (world 600, 100). Cody names the boss, the intro video
/// plays for its length (8 s), and the roll-out leads to the hazard map with the boss's hazards.
/// </summary>
public class BossTests
{
    // Five missions done: the first boss is due, the one active mission.
    static readonly string FIRST_BOSS = PlayerProcess.FirstBossSave("LIFT", "RACE");
    // A press of a hazard button before the hazard map is open marks the time: 1 s after the tap, 4 s into the video.
    const string NOT_YET = "press: no active object named Hazard1";

    [Fact]
    public void TheBossButtonPlaysTheIntroVideoThenRollsOutToTheBossHazards()
    {
        string data = PlayerProcess.NewDataFolder(FIRST_BOSS);

        string output = PlayerProcess.Run(data, PlayerProcess.FIRST_START + "wait 12\ntap 1560 640\nwait 1\npress Hazard1\nwait 5\npress Hazard1\nwait 6\nshow\npress Hazard1\nquit\n");
        string[] marks = output.Split(NOT_YET);

        Assert.Equal("active missions: MORBOTS BF6 [LIFT RACE]", PlayerProcess.Line(output, "active missions:"));
        Assert.Equal(3, marks.Length);
        Assert.Contains("[Amplitude] logEvent Disaster.Started {Disaster: Morbots}", marks[0]);
        Assert.DoesNotContain("GO_TO_MORBOTS_INTRO", marks[0]);
        Assert.Contains("[Flow] action GO_TO_MORBOTS_INTRO: MAIN_MENU -> MORBOTS_INTRO", marks[1]);
        Assert.Contains("[Flow] view MORBOTS_INTRO OPENED", marks[1]);
        Assert.DoesNotContain("GO_TO_ROLL_OUT", marks[1]);
        Assert.Contains("[Flow] action GO_TO_ROLL_OUT: MORBOTS_INTRO -> HAZARD_MAP", marks[2]);
        Assert.Contains("[HazardMap/Hazard2]", marks[2]);
        Assert.DoesNotContain("[HazardMap/Hazard3]", marks[2]);
        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Lift, Disaster: Morbots}", marks[2]);
        Assert.DoesNotContain("GO_TO_STORE", output);
    }
}
