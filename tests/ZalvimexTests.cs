using System.Linq;
using Xunit;

/// <summary>
/// Zalvimex Prime's minigames from the start program's start, by a player who has bought the bot (the test marks the
/// product paid in the billing stand-in). The dodge from the start program's start, by a player who has bought the bot (the test marks the product
/// paid in the billing stand-in): the active mission VOLCANO M3 asks only the dodge. Screen points are those of a
/// 1920x1080 screen. Each obstacle slows time as it nears the hero; a swipe up jumps, a swipe down slides. The run is
/// seeded, so the obstacles come in the same order: barriers (jump), beams (slide), and with every third dodge a barrier
/// carrying civilians up high that the jump over it reaches. The smash is the Morbots boss's: each pattern of rocks comes
/// down the vehicle's lane and slows time near it; a drag to another lane dodges it.
/// </summary>
public class ZalvimexTests
{
    const string SAVE = "{\"RescueBots_Progression\": \"{\\\"CompletedCount\\\":2,\\\"BossCountdown\\\":-1,\\\"ActiveMissions\\\":[{"
        + "\\\"MissionType\\\":\\\"RescueBots.Progression.MissionData\\\",\\\"DisasterType\\\":\\\"VOLCANO\\\",\\\"MissionId\\\":\\\"M3\\\","
        + "\\\"Requirements\\\":[\\\"DODGE\\\"]}]}\"}";
    // VOLCANO's button (world -600, 100), Zalvimex Prime alone in the team, the dodge on the hazard map, the slider.
    const string TO_DODGE = PlayerProcess.FIRST_START + "wait 12\ntap 360 640\nwait 4\npress ZalvimexPrime\nwait 2\npress Play\nwait 3\npress Hazard1\nwait 2\n"
        + "drag 1660 240 1660 840 0.5\nwait 2.8\n";
    const string UP = "drag 960 400 960 700 0.2\n";
    const string DOWN = "drag 960 700 960 400 0.2\n";
    const string NEXT = "wait 3.9\n";
    const string LIT = "VOLCANO_DODGE/ProgressionBar/Objective";
    const string CIVILIANS = "VOLCANO_DODGE/Obstacles/Civilian/TapHint";

    static readonly string SMASH_SAVE = PlayerProcess.FirstBossSave("SMASH", "LIFT");
    // The Morbots button (world 600, 100), the smash on the hazard map, the slider; the vehicle drives in to the centre lane.
    const string TO_SMASH = PlayerProcess.FIRST_START + "wait 12\ntap 1560 640\nwait 13\npress Hazard1\nwait 2\ndrag 1660 840 1660 240 0.5\nwait 3.1\n";
    // The vehicle (screen y 240) from the centre lane to the left one and back, each as the rocks near it.
    const string TO_LEFT = "drag 960 240 560 240 0.5\n";
    const string TO_CENTRE = "drag 560 240 960 240 0.5\n";

    static string Play(string commands)
    {
        string data = PlayerProcess.NewDataFolder(SAVE);
        return PaidPlayer.Run(data, TO_DODGE + commands, "ZALVIMEX_PRIME");
    }

    static int Count(string screen, string path, string end = "")
    {
        return PlayerProcess.CountLines(screen, path, end);
    }

    [Fact]
    public void JumpsAndSlidesRescueThreeCiviliansAndCompleteTheDodge()
    {
        // Three barriers, the civilians, two beams, the civilians, a beam, a barrier, the civilians.
        string answers = string.Join(NEXT, new[] { UP, UP, UP, UP, DOWN, DOWN, UP, DOWN, UP, UP });
        string output = Play(answers + "wait 1\nshow\nwait 8\nquit\n");

        Assert.Equal("active missions: VOLCANO M3 [DODGE], EARTHQUAKE M4 [BOT VEHICLE]", PlayerProcess.Line(output, "active missions:"));
        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Dodge, Disaster: Volcano}", output);
        string dodge = output.Substring(output.IndexOf("[Flow] view MINI_GAME OPENED"));
        Assert.Equal(3, Count(dodge.Substring(0, dodge.IndexOf("[Flow] action GO_TO_HAZARD_MAP")), LIT, "/Lit"));
        Assert.Contains("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP", dodge);
        Assert.Contains("[Amplitude] logEvent Disaster.Completed {Disaster: Volcano", dodge);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ASlideIntoABarrierIsAHitAndNoCiviliansCome()
    {
        // The civilians come after three dodges: the right answers show them; slides under the barriers bring none.
        string jumps = Play(string.Join(NEXT, new[] { UP, UP, UP }) + "wait 3\nshow\nquit\n");
        string slides = Play(string.Join(NEXT, new[] { DOWN, DOWN, DOWN }) + "wait 3\nshow\nquit\n");

        Assert.Equal(1, Count(jumps, CIVILIANS));
        Assert.Equal(0, Count(slides, CIVILIANS));
        Assert.Equal(0, Count(slides, LIT, "/Lit"));
        Assert.DoesNotContain("GO_TO_HAZARD_MAP", slides);
    }

    [Fact]
    public void DrivingOutOfTheRocksLaneDodgesEightPatternsAndCompletesTheSmash()
    {
        string data = PlayerProcess.NewDataFolder(SMASH_SAVE);
        string drives = string.Join("wait 3.2\n", Enumerable.Repeat(TO_LEFT + "wait 3.2\n" + TO_CENTRE, 4));
        string output = PaidPlayer.Run(data, TO_SMASH + drives + "wait 1\nshow\nwait 6\npress Hazard1\npress Hazard2\nquit\n", "ZALVIMEX_PRIME");

        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Smash, Disaster: Morbots}", output);
        string smash = output.Substring(output.IndexOf("[Flow] view MINI_GAME OPENED"));
        Assert.Equal(8, Count(smash.Substring(0, smash.IndexOf("[Flow] action GO_TO_HAZARD_MAP")), "MORBOTS_SMASH/ProgressionBar/Objective", "/Lit"));
        Assert.Contains("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP", smash);
        Assert.Contains("press Hazard1: ignored", smash);
        Assert.Contains("press Hazard2: fired", smash);
        Assert.DoesNotContain("Exception", output);
    }
}
