using Xunit;

/// <summary>
/// The internal device: on wifi the device asks the hosts of the "LocalNetwork" configuration (the program's
/// --server, a loopback server here) when it is first looked at (the disaster map's More Apps button asks whether
/// it is a tablet); an answer marks it internal. On a carrier network it asks nothing.
/// </summary>
public class DeviceTests
{
    const string INTERNAL = "[InternalDevice] Network: IsInternal - True";
    const string ASKED = "GET /internaldevice.json";

    [Fact]
    public void OnWifiTheDeviceIsInternalOnlyWhenItsHostAnswers()
    {
        var files = LoopbackServer.MoreAppsImages();
        using (var silent = new LoopbackServer(files))
        {
            Assert.DoesNotContain(INTERNAL, Run(silent.Url, "wifi"));
            Assert.Contains(ASKED, silent.Requests);
        }
        files["/internaldevice.json"] = new byte[0];
        using (var answering = new LoopbackServer(files))
        {
            Assert.Contains(INTERNAL, Run(answering.Url, "wifi"));
            answering.Requests.Clear();
            Assert.DoesNotContain(INTERNAL, Run(answering.Url, "carrier"));
            Assert.DoesNotContain(ASKED, answering.Requests);
        }
    }

    static string Run(string server, string network)
    {
        return PlayerProcess.Run(PlayerProcess.NewDataFolder(), PlayerProcess.FIRST_START + "wait 12\nshow\nquit\n", 1, "--server", server, "--network", network);
    }
}
