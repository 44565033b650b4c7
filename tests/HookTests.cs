using Xunit;

/// <summary>
/// The Hook minigame from the start program's start: the second mission of a new player, VOLCANO [HOOK RACE], played
/// with Blades and Chase. Screen points are those of a 1920x1080 screen; the level is seen whole (world = screen - (960, 540)).
/// </summary>
public class HookTests
{
    // The saved progression of a player who has done the first mission.
    const string SECOND_MISSION = "{\"RescueBots_Progression\": \"{\\\"CompletedCount\\\":1,\\\"BossCountdown\\\":-1,\\\"ActiveMissions\\\":[{"
        + "\\\"MissionType\\\":\\\"RescueBots.Progression.MissionData\\\",\\\"DisasterType\\\":\\\"VOLCANO\\\",\\\"MissionId\\\":\\\"M2\\\","
        + "\\\"Requirements\\\":[\\\"HOOK\\\",\\\"RACE\\\"]}]}\"}";
    // VOLCANO's button (world -600, 100), the team, the hook on the hazard map, the slider, and Blades' intro.
    const string TO_HOOK = PlayerProcess.FIRST_START + "wait 12\ntap 360 640\nwait 4\npress Blades\nwait 2\npress Chase\nwait 2\npress Play\nwait 3\n"
        + "press Hazard1\nwait 2\ndrag 1660 240 1660 840 0.5\nwait 6\n";
    // The four flobsters crawl about world (200, -300), (500, 0), (200, 300) and (700, 300).
    const string CATCH_ALL = "tap 1160 240\nwait 2\ntap 1460 540\nwait 2\ntap 1160 840\nwait 2\ntap 1660 840\nwait 2\n";

    static string Play(string commands)
    {
        string data = PlayerProcess.NewDataFolder(SECOND_MISSION);
        return PlayerProcess.Run(data, TO_HOOK + commands);
    }

    [Fact]
    public void HookingEveryFlobsterCompletesTheHookOnTheHazardMap()
    {
        string output = Play("show\n" + CATCH_ALL + "show\nwait 10\npress Hazard1\nquit\n");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Hook, Disaster: Volcano}", output);
        Assert.Equal(3, screens.Length);
        Assert.Contains("/VOLCANO_HOOK/Flobster1", screens[1]);
        Assert.Contains("/VOLCANO_HOOK/Humans/Anchor2/Human", screens[1]);
        for (int i = 1; i <= 4; i++)
        {
            Assert.Contains("/VOLCANO_HOOK/DropZone/Spot" + i + "/Flobster" + i, screens[2]);
        }
        Assert.Contains("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP", output);
        Assert.Contains("press Hazard1: ignored", output);
        Assert.DoesNotContain("GO_TO_MAIN_MENU: HAZARD_MAP", output);
    }

    [Fact]
    public void AMissReelsBackEmptyAndTheHookThrowsAgain()
    {
        string output = Play("tap 1400 900\nwait 2\nshow\ntap 1160 240\nwait 2\nshow\nquit\n");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Equal(3, screens.Length);
        Assert.DoesNotContain("/DropZone/Spot", screens[1]);
        Assert.Contains("/VOLCANO_HOOK/DropZone/Spot1/Flobster1", screens[2]);
        Assert.Contains("/VOLCANO_HOOK/Flobster2", screens[2]);
    }
}
