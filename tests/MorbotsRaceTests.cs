using System.Linq;
using Xunit;

/// <summary>
/// The first boss's race (MORBOTS [LIFT RACE]) from the start program's start: after the boss's intro video, the race is
/// picked on the hazard map. Two morbots shoot at the car's lane and each landed shot leaves an obstacle there, so where an
/// obstacle comes is the car's lane at the shot: the swipes walk the car across the lanes (up, up, down, down, up, up),
/// each one after a shot and before its obstacle arrives. The seed only picks which morbot shoots.
/// </summary>
public class MorbotsRaceTests
{
    static readonly string FIRST_BOSS = PlayerProcess.FirstBossSave("LIFT", "RACE");
    // The boss's button, the video and the roll-out; the race is the second hazard; its slider goes from top to bottom.
    const string TO_RACE = PlayerProcess.FIRST_START + "wait 12\ntap 1560 640\nwait 12\npress Hazard2\nwait 2\ndrag 1660 840 1660 240 0.5\n";
    const string UP = "drag 960 500 960 540 0.1\n";
    const string DOWN = "drag 960 540 960 500 0.1\n";
    // The first swipe once the intro is over; the shots come faster with each dodge.
    const string DODGE_ALL = "wait 6.1\n" + UP + "wait 3.9\n" + UP + "wait 3.9\n" + DOWN + "wait 2.5\n" + DOWN + "wait 2\n" + UP + "wait 1.6\n" + UP;
    const string LIT = "MORBOTS_RACE/ProgressionBar/Objective";

    static int LitIcons(string screen)
    {
        return PlayerProcess.CountLines(screen, LIT, "/Lit");
    }

    [Fact]
    public void SwipesDodgeTheMorbotsShotsAndTheRaceEndsOnTheHazardMap()
    {
        string data = PlayerProcess.NewDataFolder(FIRST_BOSS);

        string output = PlayerProcess.Run(data, TO_RACE + DODGE_ALL + "wait 1.5\nshow\nwait 8\nshow\npress Hazard2\npress Hazard1\nquit\n");

        Assert.Equal("active missions: MORBOTS BF6 [LIFT RACE]", PlayerProcess.Line(output, "active missions:"));
        Assert.Contains("[Flow] action GO_TO_ROLL_OUT: MORBOTS_INTRO -> HAZARD_MAP", output);
        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Race, Disaster: Morbots}", output);
        Assert.Contains("[Flow] action GO_TO_MINI_GAME: TRANSFORMATION_POPUP -> MINI_GAME", output);
        Assert.Contains("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP", output);
        string race = output.Substring(output.IndexOf("[Flow] view MINI_GAME OPENED"));
        Assert.Equal(6, LitIcons(race.Substring(0, race.IndexOf("[Flow] action GO_TO_HAZARD_MAP"))));
        // The completed race's button takes no press; the lift's still does.
        Assert.Contains("press Hazard2: ignored", race);
        Assert.Contains("press Hazard1: fired", race);
        Assert.DoesNotContain("Exception", output);
    }
}
