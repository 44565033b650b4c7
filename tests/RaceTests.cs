using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The race, the second mission's hazard of a new player (VOLCANO [HOOK RACE]) played with Chase's car, run from the
/// start program's start. Screen points are those of a 1920x1080 screen; swipes are short vertical drags (up: the lane
/// above). The run is seeded, so each obstacle comes at the same time in the same lane, and the swipes answer them.
/// </summary>
public class RaceTests
{
    // VOLCANO's button is at world (-600, 100); the race is the mission's second hazard; its slider goes from top to bottom.
    const string TO_RACE = PlayerProcess.FIRST_START + "wait 12\ntap 360 640\nwait 4\npress Blades\nwait 1\npress Chase\nwait 2\npress Play\nwait 3\n"
        + "press Hazard2\nwait 2\ndrag 1660 840 1660 240 0.5\nwait 4\n";
    const string UP = "drag 960 500 960 540 0.1\n";
    const string DOWN = "drag 960 540 960 500 0.1\n";
    // The first obstacle comes in the top lane; each later one flashes in the car's lane and the swipe leaves it.
    const string DODGE_ALL = "wait 11\n" + UP + "wait 4.3\n" + DOWN + "wait 3.3\n" + UP + "wait 1.8\n" + DOWN + "wait 1.9\n" + UP;
    const string LIT = "VOLCANO_RACE/ProgressionBar/Objective";

    // A player whose first mission is done: the second, VOLCANO [HOOK RACE], is active.
    static string SecondMissionPlayer()
    {
        string data = PlayerProcess.NewDataFolder();
        PlayerProcess.Run(data, "quit\n");
        string prefs = Path.Combine(data, "PlayerPrefs.json");
        File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("\\\"MissionId\\\":\\\"M1\\\"", "\\\"MissionId\\\":\\\"M2\\\"")
            .Replace("\\\"DisasterType\\\":\\\"AVALANCHE\\\"", "\\\"DisasterType\\\":\\\"VOLCANO\\\"").Replace("[\\\"LIFT\\\"]", "[\\\"HOOK\\\",\\\"RACE\\\"]")
            .Replace("\\\"CompletedCount\\\":0", "\\\"CompletedCount\\\":1").Replace("\\\"LastCompletedDisaster\\\":\\\"NONE\\\"", "\\\"LastCompletedDisaster\\\":\\\"AVALANCHE\\\""));
        return data;
    }

    static int LitIcons(string screen)
    {
        return PlayerProcess.CountLines(screen, LIT, "/Lit");
    }

    [Fact]
    public void SwipesDodgeEveryObstacleAndTheRaceEndsOnTheHazardMap()
    {
        string output = PlayerProcess.Run(SecondMissionPlayer(), TO_RACE + DODGE_ALL + "wait 1.5\nshow\nwait 8\nshow\npress Hazard2\npress Hazard1\nquit\n");

        Assert.Equal("active missions: VOLCANO M2 [HOOK RACE]", PlayerProcess.Line(output, "active missions:"));
        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Race, Disaster: Volcano}", output);
        Assert.Contains("[Flow] action GO_TO_MINI_GAME: TRANSFORMATION_POPUP -> MINI_GAME", output);
        Assert.Contains("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP", output);
        string race = output.Substring(output.IndexOf("[Flow] view MINI_GAME OPENED"));
        Assert.Equal(6, LitIcons(race.Substring(0, race.IndexOf("[Flow] action GO_TO_HAZARD_MAP"))));
        Assert.Contains("[HazardMap/Hazard1]", race);
        // The completed race's button takes no press; the hook's still does.
        Assert.Contains("press Hazard2: ignored", race);
        Assert.Contains("press Hazard1: fired", race);
        Assert.DoesNotContain("GO_TO_MAIN_MENU", race);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void AHitLightsNoIconAndTheRaceGoesOn()
    {
        // No swipe for the second obstacle, which flashes in the car's lane: it hits the car. The third is dodged.
        string output = PlayerProcess.Run(SecondMissionPlayer(), TO_RACE + "wait 16.4\nshow\n" + UP + "wait 2.5\nshow\nquit\n");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Equal(3, screens.Length);
        Assert.Equal(1, LitIcons(screens[1]));
        Assert.Equal(2, LitIcons(screens[2]));
        Assert.DoesNotContain("GO_TO_HAZARD_MAP", output);
    }
}
