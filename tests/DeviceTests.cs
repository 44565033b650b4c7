using Xunit;

/// <summary>
/// The internal device: on wifi the device asks the hosts of the "LocalNetwork" configuration (the program's
/// --server, a loopback server here) when it is first looked at (the disaster map's More Apps button asks whether
/// it is a tablet); an answer marks it internal, and the settings (the INFO view) say so. On a carrier network it asks
/// nothing.
/// </summary>
public class DeviceTests
{
    const string INTERNAL = "[InternalDevice] Network: IsInternal - True";
    const string ASKED = "GET /internaldevice.json";
    const string SAID = "Info/InternalDevice \"This is a internal device\"";

    [Fact]
    public void OnWifiTheDeviceIsInternalOnlyWhenItsHostAnswers()
    {
        var files = LoopbackServer.MoreAppsImages();
        using (var silent = new LoopbackServer(files))
        {
            string output = Run(silent.Url, "wifi");
            Assert.DoesNotContain(INTERNAL, output);
            Assert.Contains("[Flow] view INFO OPENED", output);
            Assert.DoesNotContain("Info/InternalDevice", output);
            Assert.Contains(ASKED, silent.Requests);
        }
        files["/internaldevice.json"] = new byte[0];
        using (var answering = new LoopbackServer(files))
        {
            string output = Run(answering.Url, "wifi");
            Assert.Contains(INTERNAL, output);
            Assert.Contains(SAID, output);
            answering.Requests.Clear();
            output = Run(answering.Url, "carrier");
            Assert.DoesNotContain(INTERNAL, output);
            Assert.DoesNotContain(SAID, output);
            Assert.DoesNotContain(ASKED, answering.Requests);
        }
    }

    static string Run(string server, string network)
    {
        return PlayerProcess.RunThroughGate(PlayerProcess.NewDataFolder(), PlayerProcess.FIRST_START + "wait 12\npress Settings\nwait 2\n", "wait 3\nshow\n",
            "--server", server, "--network", network);
    }
}
