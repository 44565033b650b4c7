using Xunit;

/// <summary>
/// The store, from the start program's start: a player past the first two missions (the save says so) sees the paid
/// bots locked in character selection; a tap on one opens the store on that bot's pack, buy opens the parental age
/// gate, and only a passed gate sends the purchase of that pack to the billing stand-in, which answers unpaid. The gate's question is random, so
/// the passing test reads it from the screen and answers it in the same run.
/// </summary>
public class StoreTests
{
    const string SAVE = "{\"RescueBots_Progression\": \"{\\\"ActiveMissions\\\":[{\\\"Requirements\\\":[\\\"HOOK\\\",\\\"RACE\\\"],\\\"MissionId\\\":\\\"M3\\\","
        + "\\\"DisasterType\\\":\\\"VOLCANO\\\",\\\"MissionType\\\":\\\"RescueBots.Progression.MissionData\\\"}],\\\"CompletedCount\\\":2}\"}";
    // The VOLCANO button stands at world (-600, 100); Boulder is a paid bot.
    const string TO_GATE = PlayerProcess.FIRST_START + "wait 12\ntap 360 640\nwait 4\npress Boulder\nwait 5\npress Buy\nwait 2\n";
    const string TO_STORE = "[Flow] action GO_TO_STORE: CHARACTER_SELECTION -> STORE";
    const string PURCHASE = "Purchasing stand-in: purchase of ";

    [Fact]
    public void APassedAgeGateSendsThePurchaseToTheBillingWhichDeclinesItAndTheBotStaysLocked()
    {
        string text = PlayerProcess.RunThroughGate(SavedPlayer(), TO_GATE, "wait 2\npress Back\nwait 4\npress Boulder\nwait 3\n");

        Assert.Contains("[Flow] action SUCCESS: AGE_GATE_POPUP -> STORE", text);
        Assert.Contains(PURCHASE + "BOULDER failed: unpaid", text);
        Assert.Contains("[Flow] action GO_TO_CHARACTER_SELECTION: STORE -> CHARACTER_SELECTION", text);
        // Still locked: its portrait leads to the store again.
        Assert.NotEqual(text.IndexOf(TO_STORE), text.LastIndexOf(TO_STORE));
    }

    [Fact]
    public void ALinkOpensTheStoreOnItsPack()
    {
        string text = PlayerProcess.RunThroughGate(PlayerProcess.NewDataFolder(), PlayerProcess.FIRST_START + "wait 12\nlink landano://OpenStoreToPack/HEATWAVE\nwait 8\npress Buy\nwait 2\n", "wait 2\n");

        Assert.Contains("[Flow] action GO_TO_STORE: MAIN_MENU -> STORE", text);
        Assert.Contains(PURCHASE + "HEATWAVE failed: unpaid", text);
    }

    [Fact]
    public void AFailedAgeGateBuysNothing()
    {
        // Ones are never an answer: whatever the questions' lengths, the second wrong answer comes within four presses.
        string output = PlayerProcess.Run(SavedPlayer(), TO_GATE + "press Key1\npress Key1\npress Key1\npress Key1\nwait 2\nquit\n");

        Assert.Contains("result: FAILED", output);
        Assert.Contains("[Flow] action CLOSE: AGE_GATE_POPUP -> STORE", output);
        Assert.DoesNotContain(PURCHASE, output);
    }

    static string SavedPlayer()
    {
        return PlayerProcess.NewDataFolder(SAVE);
    }
}
