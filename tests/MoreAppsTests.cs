/*
 * Three tests run the program against loopback servers that serve the More Apps images, then check
 * the map's printed screen, the requests each server logged and the flow lines through the
 * parental gate. Each run gets a new data folder, except in the cache test, where two starts share
 * one folder so the second finds what the first saved.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// More Apps on the disaster map: the button's images come from the image server (the program's --server, a
/// loopback server here); a tap asks the parental gate, and a passed gate opens the web view on the English page.
/// </summary>
public class MoreAppsTests
{
    /// <summary>
    /// A `show` prints this path while the button is visible, so its absence means the button
    /// stayed hidden.
    /// </summary>
    const string BUTTON = "[MoreAppsManager/MoreApps(Clone)/MoreAppsButton]";
    const string TO_GATE = PlayerProcess.FIRST_START + "wait 12\nshow\npress MoreAppsButton\nwait 1\n";

    [Fact]
    public void TheButtonShowsTheServersImagesAndAPassedGateOpensTheEnglishPage()
    {
        using (var server = new LoopbackServer(LoopbackServer.MoreAppsImages()))
        {
            // The gate's multiplication is read from the output and answered before "wait
            // 2\nshow\n" is played.
            string output = PlayerProcess.RunThroughGate(PlayerProcess.NewDataFolder(), TO_GATE, "wait 2\nshow\n", "--server", server.Url);

            Assert.Contains(BUTTON, output);
            Assert.Contains("GET /CachedMoreApps/MainMenu/app1/button.png", server.Requests);
            Assert.Contains("[Flow] action GO_TO_MORE_APPS_BUTTON_VERIFICATION: MAIN_MENU -> MORE_APPS_BUTTON_VERIFICATION", output);
            Assert.Contains("[Flow] action SUCCESS: MORE_APPS_BUTTON_VERIFICATION -> MAIN_MENU", output);
            Assert.Contains("OpenURL: https://www.example.com/moreapps/en", output);
        }
    }

    [Fact]
    public void ANextStartTakesTheImagesThatTheServerDidNotChangeFromTheCache()
    {
        using (var server = new LoopbackServer(LoopbackServer.MoreAppsImages()))
        {
            string data = PlayerProcess.NewDataFolder();
            PlayerProcess.Run(data, PlayerProcess.FIRST_START + "wait 12\nquit\n", 1, "--server", server.Url);
            // Cleared so the asserts below see only the second start's requests.
            server.Requests.Clear();

            Assert.Contains(BUTTON, PlayerProcess.Run(data, PlayerProcess.FIRST_START + "wait 12\nshow\nquit\n", 1, "--server", server.Url));
            // The image is only checked with HEAD and not fetched again.
            Assert.Contains("HEAD /CachedMoreApps/MainMenu/app1/button.png", server.Requests);
            Assert.DoesNotContain("GET /CachedMoreApps/MainMenu/app1/button.png", server.Requests);
        }
    }

    [Fact]
    public void OfflineWithoutAServerOrOnADownloadErrorTheButtonStaysHidden()
    {
        using (var server = new LoopbackServer(LoopbackServer.MoreAppsImages()))
        using (var failing = new LoopbackServer(new Dictionary<string, byte[]>()))
        {
            Assert.DoesNotContain(BUTTON, PlayerProcess.Run(PlayerProcess.NewDataFolder(), TO_GATE + "quit\n", 1, "--network", "none", "--server", server.Url));
            Assert.DoesNotContain(BUTTON, PlayerProcess.Run(PlayerProcess.NewDataFolder(), TO_GATE + "quit\n"));
            Assert.DoesNotContain(BUTTON, PlayerProcess.Run(PlayerProcess.NewDataFolder(), TO_GATE + "quit\n", 1, "--server", failing.Url));
            // The first run is offline, so the working server gets no request at all.
            Assert.Empty(server.Requests);
        }
    }
}
