using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// From the boot to the disaster map, each job run from the start program's start. The map opens about 2 s after
/// the start (the static screen's time), on a first start once its screens are passed (PlayerProcess.FIRST_START);
/// on a first run it takes taps about 9 s after it opens (intro, Cody's welcome, the disaster machine's reveal).
/// Screen points are those of a 1920x1080 screen (world = screen - (960, 540)).
/// </summary>
public class FlowTests
{
    const string MAP_BUTTONS = "[DisasterMap/MainMenu/";
    // The AVALANCHE button stands at world (300, 100).
    const string TAP_AVALANCHE = "tap 1260 640\n";
    const string LAUNCH_MARKETING = "AdvertisementHelper: no ad shown at Launch";

    [Fact]
    public void BootOpensTheStaticScreenThenTheDisasterMapWithAButtonPerActiveMission()
    {
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), "wait 1\nshow\n" + PlayerProcess.FIRST_START + "wait 1\nshow\nquit\n");

        Assert.Equal("active missions: AVALANCHE M1 [LIFT]", PlayerProcess.Line(output, "active missions:"));
        Assert.True(output.IndexOf("[Flow] view STATIC_SCREEN OPENED") < output.IndexOf("[Flow] action GO_TO_SPLASH_SCREEN: STATIC_SCREEN -> SPLASH"));
        Assert.Contains("[Flow] view MAIN_MENU OPENED", output);
        string[] buttons = output.Split('\n').Where(line => line.StartsWith(MAP_BUTTONS) && line.Trim().EndsWith("]") && line.Count(c => c == '/') == 2).Select(line => line.Trim()).ToArray();
        Assert.Equal(new[] { "[DisasterMap/MainMenu/AVALANCHE]" }, buttons);
        Assert.Contains("DisasterMap/MainMenu/AVALANCHE/Name \"Avalanche\"", output);
    }

    [Fact]
    public void AFirstRunWelcomesTheNewPlayerAndSavesThatTheGameWasLoaded()
    {
        string data = PlayerProcess.NewDataFolder();

        string output = PlayerProcess.Run(data, PlayerProcess.FIRST_START + "wait 2\nshow\nwait 2\nquit\n");

        // The launch marketing waits for Cody's welcome (a 2 s line from about 2.4 s) to end.
        int shown = output.IndexOf(MAP_BUTTONS + "AVALANCHE]");
        Assert.True(shown > 0 && output.IndexOf(LAUNCH_MARKETING) > shown);
        string prefs = File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"));
        Assert.Contains("\"SAVE_MANAGER_GAME_FIRST_LOAD\": 0", prefs);
        Assert.Contains("\"NewUser\": 0", prefs);
    }

    [Fact]
    public void APlayerOfTheOldVersionIsWelcomedBackOnceThenRunsAsAReturningUser()
    {
        string data = PlayerProcess.NewDataFolder("{\"Disaster_FTUX_Active\": 1}");

        string first = PlayerProcess.Run(data, PlayerProcess.FIRST_START + "wait 1\nshow\npress Confirm\nwait 12\nquit\n");
        Assert.Contains("DialogPrompt/Message \"Welcome back! Your rescue bots are waiting for you.\"", first);
        Assert.True(first.IndexOf(LAUNCH_MARKETING) > first.IndexOf("press Confirm: clicked"));

        string second = PlayerProcess.Run(data, PlayerProcess.FIRST_START + "wait 12\n" + TAP_AVALANCHE + "wait 1\nquit\n");
        Assert.DoesNotContain("GO_TO_DIALOG_PROMPT", second);
        Assert.Contains("[Flow] action GO_TO_CHARACTER_SELECTION: MAIN_MENU -> CHARACTER_SELECTION", second);
        Assert.Contains("\"SAVE_MANAGER_GAME_FIRST_LOAD\": 0", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
    }

    [Fact]
    public void TappingTheDisasterOnceTheMapIsActiveLeadsToCharacterSelection()
    {
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), PlayerProcess.FIRST_START + "wait 2\n" + TAP_AVALANCHE + "show\nwait 8\n" + TAP_AVALANCHE + TAP_AVALANCHE + "wait 4\nquit\n");

        string action = "[Flow] action GO_TO_CHARACTER_SELECTION: MAIN_MENU -> CHARACTER_SELECTION";
        Assert.True(output.IndexOf(action) > output.IndexOf(MAP_BUTTONS + "AVALANCHE]"));
        Assert.Equal(output.IndexOf(action), output.LastIndexOf(action));
        Assert.Contains("[Flow] view CHARACTER_SELECTION OPENED", output);
    }
}
