using System.IO;
using Xunit;

/// <summary>
/// Rate this app: back on the disaster map after a completed mission, online and not yet rated, the map asks the
/// player to rate the game; "rate" saves that the player rated and opens the store page. The deep link
/// landano://RateThisApp (behind the parental gate with /true) does the same.
/// </summary>
public class RateThisAppTests
{
    const string PROMPT = "[Flow] action GO_TO_RATE_THIS_APP: MAIN_MENU -> DIALOG_PROMPT";
    const string STORE_PAGE = "OpenURL: market://details?id=";
    const string AFTER_MISSION = MissionLoopTests.FIRST_MISSION + "wait 20\n";

    [Fact]
    public void AfterACompletedMissionRateOpensTheStorePageAndCancelOnlyCloses()
    {
        string data = PlayerProcess.NewDataFolder();
        string rated = PlayerProcess.Run(data, AFTER_MISSION + "press Confirm\nwait 2\nquit\n");
        Assert.Contains(PROMPT, rated);
        Assert.Contains("[Flow] action CLOSE: DIALOG_PROMPT -> MAIN_MENU", rated);
        Assert.Contains(STORE_PAGE, rated);
        Assert.Contains("\"RateThisApp_Rated\": 1", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));

        string cancelled = PlayerProcess.Run(PlayerProcess.NewDataFolder(), AFTER_MISSION + "press Cancel\nwait 2\nquit\n");
        Assert.Contains("[Flow] action CLOSE: DIALOG_PROMPT -> MAIN_MENU", cancelled);
        Assert.DoesNotContain(STORE_PAGE, cancelled);
    }

    [Fact]
    public void OfflineOrOnceRatedTheMapDoesNotAsk()
    {
        Assert.DoesNotContain(PROMPT, PlayerProcess.Run(PlayerProcess.NewDataFolder(), AFTER_MISSION + "quit\n", 1, "--network", "none"));
        Assert.DoesNotContain(PROMPT, PlayerProcess.Run(PlayerProcess.NewDataFolder("{\"RateThisApp_Rated\": 1}"), AFTER_MISSION + "quit\n"));
    }

    [Fact]
    public void TheLinkOpensTheStorePageAtOnceOrPastTheGate()
    {
        Assert.Contains(STORE_PAGE, PlayerProcess.Run(PlayerProcess.NewDataFolder(), PlayerProcess.FIRST_START + "wait 12\nlink landano://RateThisApp\nquit\n"));

        string gated = PlayerProcess.RunThroughGate(PlayerProcess.NewDataFolder(), PlayerProcess.FIRST_START + "wait 12\nlink landano://RateThisApp/true\nwait 1\n", "wait 2\n");
        Assert.Contains("[Flow] action SUCCESS: AGE_GATE_POPUP -> MAIN_MENU", gated);
        Assert.Contains(STORE_PAGE, gated);
    }
}
