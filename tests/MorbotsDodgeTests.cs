using System.Linq;
using Xunit;

/// <summary>
/// The Morbots boss's dodge, by a player who has bought Zalvimex Prime (the test marks the product paid in the billing
/// stand-in): the active mission BF6 asks only the dodge. Screen points are those of a 1920x1080 screen. The Morbot
/// shoots every 3.3 s; the run is seeded, so its shots come in the same order: nine low ones (it lowers first; a swipe
/// up jumps them), then high ones (a swipe down slides under them). Ten dodges end the stage.
/// </summary>
public class MorbotsDodgeTests
{
    static readonly string SAVE = PlayerProcess.FirstBossSave("DODGE");
    // The Morbots button (world 600, 100), the video, the dodge on the hazard map, the slider; then up to the first shot.
    const string TO_DODGE = PlayerProcess.FIRST_START + "wait 12\ntap 1560 640\nwait 13\npress Hazard1\nwait 2\ndrag 1660 240 1660 840 0.5\nwait 2.8\nwait 1.17\n";
    const string UP = "drag 960 400 960 700 0.2\n";
    const string DOWN = "drag 960 700 960 400 0.2\n";
    const string LIT = "MORBOTS_DODGE/ProgressionBar/Objective";

    static string Play(string commands)
    {
        string data = PlayerProcess.NewDataFolder(SAVE);
        return PaidPlayer.Run(data, TO_DODGE + commands, "ZALVIMEX_PRIME");
    }

    static int Lit(string screen)
    {
        return PlayerProcess.CountLines(screen, LIT, "/Lit");
    }

    [Fact]
    public void NineJumpsAndASlideDodgeTheMorbotsShotsAndCompleteTheDodge()
    {
        string output = Play(string.Join("wait 3\n", Enumerable.Repeat(UP, 9)) + "wait 2.66\n" + DOWN + "wait 1\nshow\nwait 4\nquit\n");

        Assert.Equal("active missions: MORBOTS BF6 [DODGE]", PlayerProcess.Line(output, "active missions:"));
        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Dodge, Disaster: Morbots}", output);
        string dodge = output.Substring(output.IndexOf("[Flow] view MINI_GAME OPENED"));
        Assert.Equal(10, Lit(dodge.Substring(0, dodge.IndexOf("[Flow] action GO_TO_HAZARD_MAP"))));
        Assert.Contains("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP", dodge);
        Assert.Contains("[Amplitude] logEvent Disaster.Completed {Disaster: Morbots", dodge);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ASlideUnderTheLoweredMorbotsShotIsAHit()
    {
        Assert.Equal(1, Lit(Play(UP + "wait 1\nshow\nquit\n")));
        Assert.Equal(0, Lit(Play(DOWN + "wait 1\nshow\nquit\n")));
    }
}
