using Xunit;

public class DeepLinkTests
{
    const string TO_CHARACTER_SELECTION = "[Flow] action GO_TO_CHARACTER_SELECTION: MAIN_MENU -> CHARACTER_SELECTION";

    [Fact]
    public void ALinkTriggersItsActionOnTheDisasterMap()
    {
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), PlayerProcess.FIRST_START + "wait 12\nlink landano://TriggerAction/go_to_character_selection\nwait 3\nquit\n");

        Assert.Contains(TO_CHARACTER_SELECTION, output);
    }

    [Fact]
    public void ALinkAskingForTheAgeGateWaitsForItAndAnUnknownLinkDoesNothing()
    {
        // The unknown link is only logged. The link ending in /true opens the age gate instead, so
        // three seconds later the move to character selection still has not happened.
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), PlayerProcess.FIRST_START + "wait 12\nlink landano://NoSuchLink\nlink landano://TriggerAction/go_to_character_selection/true\nwait 3\nquit\n");

        Assert.Contains("[DeepLink] no handler takes landano://NoSuchLink", output);
        Assert.Contains("GO_TO_AGE_GATE_POPUP", output);
        Assert.DoesNotContain(TO_CHARACTER_SELECTION, output);
    }

    [Fact]
    public void ALinkToAnAddressOpensTheWholeAddress()
    {
        // The segment after OpenURL becomes the scheme, and the remaining segments are joined back
        // with slashes into the address that is opened.
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), PlayerProcess.FIRST_START + "wait 12\nlink landano://OpenURL/https/www.example.com/help/page\nwait 1\nquit\n");

        Assert.Contains("OpenURL: https://www.example.com/help/page", output);
    }
}
