using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Runs the start program in its own process, as a player starts the game: each run is a fresh boot.
/// </summary>
static class PlayerProcess
{
    /// <summary>
    /// A first start's screens before the map, passed as a player would: the intro ad closes by itself, the legal popup
    /// is confirmed and an adult's birth year is typed; the map opens as they end. On a later start (or for a paid
    /// player, whom the gate lets through) the presses find nothing.
    /// </summary>
    public const string FIRST_START = "wait 2.5\npress Confirm\nwait 0.2\npress Key1\npress Key9\npress Key8\npress Key0\n";

    public static string Run(string dataPath, string commands, int seed = 1, string network = "wifi")
    {
        string player = typeof(GameHost).Assembly.Location;
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        foreach (string arg in new[] { "exec", "--runtimeconfig", Path.ChangeExtension(player, ".runtimeconfig.json"), player, "--data", dataPath, "--seed", seed.ToString(), "--network", network })
        {
            info.ArgumentList.Add(arg);
        }
        using (Process process = Process.Start(info))
        {
            process.StandardInput.Write(commands);
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    public static string NewDataFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "rescue-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>
    /// A data folder whose saved preferences (PlayerPrefs.json) are already the given JSON.
    /// </summary>
    public static string NewDataFolder(string savedPrefs)
    {
        string path = NewDataFolder();
        File.WriteAllText(Path.Combine(path, "PlayerPrefs.json"), savedPrefs);
        return path;
    }

    /// <summary>
    /// Saved preferences whose active mission is the first boss (five missions done), asking the given hazards.
    /// </summary>
    public static string FirstBossSave(params string[] hazards)
    {
        return "{\"RescueBots_Progression\": \"{\\\"CompletedCount\\\":5,\\\"BossCountdown\\\":-1,\\\"LastCompletedDisaster\\\":\\\"AVALANCHE\\\","
            + "\\\"ActiveMissions\\\":[{\\\"MissionType\\\":\\\"RescueBots.Progression.MissionData\\\",\\\"DisasterType\\\":\\\"MORBOTS\\\","
            + "\\\"MissionId\\\":\\\"BF6\\\",\\\"Requirements\\\":[" + string.Join(",", hazards.Select(hazard => "\\\"" + hazard + "\\\"")) + "]}]}\"}";
    }

    /// <summary>
    /// What the program printed, cut at each `show` made during a minigame (its pause button is on screen): the
    /// text before the first such screen, then one piece a screen.
    /// </summary>
    public static string[] MinigameScreens(string output)
    {
        return output.Split("[MiniGame/PausePanel/Pause]");
    }

    /// <summary>
    /// How many lines of a screen name an object under path whose own path also holds part.
    /// </summary>
    public static int CountLines(string screen, string path, string part)
    {
        return screen.Split('\n').Count(line => line.Contains(path) && line.Contains(part));
    }

    public static string Line(string output, string prefix)
    {
        foreach (string line in output.Split('\n'))
        {
            if (line.StartsWith(prefix))
            {
                return line.Trim();
            }
        }
        return null;
    }
}
