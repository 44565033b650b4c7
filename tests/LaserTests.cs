using System.Linq;
using Xunit;

/// <summary>
/// The Laser minigame (Bumblebee's bot form, played only against the Morbots) from the start program's start: a player
/// who bought Bumblebee meets the first boss, MORBOTS [LASER LIFT]. Bumblebee stands low in the middle of the screen
/// (world (0, -300); world = screen - (960, 540)) and the projectiles come straight down at him from above, so a finger
/// held above him keeps the beam on them; 1.5 s under the beam destroys one, and six end the minigame.
/// </summary>
public class LaserTests
{
    static readonly string FIRST_BOSS = PlayerProcess.FirstBossSave("LASER", "LIFT");
    // A finger held above Bumblebee for 30 s, lifted every 5 s.
    const string HOLD_ABOVE = "drag 960 1000 961 1000 5\ndrag 960 1000 961 1000 5\ndrag 960 1000 961 1000 5\n"
        + "drag 960 1000 961 1000 5\ndrag 960 1000 961 1000 5\ndrag 960 1000 961 1000 5\n";
    // The boss's button, the video and the roll-out; the laser is the first hazard; a bot's slider goes from bottom to top.
    const string TO_LASER = PlayerProcess.FIRST_START + "wait 12\ntap 1560 640\nwait 12\npress Hazard1\nwait 2\ndrag 1660 240 1660 840 0.5\nwait 4\n";
    const string LIT = "MORBOTS_LASER/ProgressionBar/Objective";

    static string Play(string commands, params string[] paid)
    {
        string data = PlayerProcess.NewDataFolder(FIRST_BOSS);
        return PaidPlayer.Run(data, TO_LASER + commands, paid);
    }

    [Fact]
    public void HoldingTheBeamOnTheProjectilesDestroysSixAndEndsOnTheHazardMap()
    {
        string output = Play("show\n" + HOLD_ABOVE + "show\nwait 8\npress Hazard1\nquit\n", "BUMBLEBEE");
        string[] screens = PlayerProcess.MinigameScreens(output);

        Assert.Contains("[Amplitude] logEvent Minigame.Selected {Minigame: Laser, Disaster: Morbots}", output);
        Assert.Equal(3, screens.Length);
        Assert.Contains("/MORBOTS_LASER/Projectiles/Projectile(Clone)", screens[1]);
        Assert.Equal(6, screens[2].Split('\n').Count(line => line.Contains(LIT) && line.Contains("/Lit")));
        Assert.Contains("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP", output);
        Assert.Contains("press Hazard1: ignored", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void WithoutBumblebeeBoughtTheBossFightOpensTheStore()
    {
        string output = Play("quit\n");

        Assert.Contains("[Flow] action GO_TO_STORE: MAIN_MENU -> STORE", output);
        Assert.DoesNotContain("GO_TO_MORBOTS_INTRO", output);
        Assert.DoesNotContain("MORBOTS_LASER", output);
    }
}
