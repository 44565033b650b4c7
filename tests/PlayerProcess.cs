using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the start program in its own process, as a player starts the game: each run is a fresh boot.
/// </summary>
static class PlayerProcess
{
    public static string Run(string dataPath, string commands, int seed = 1)
    {
        string player = typeof(GameHost).Assembly.Location;
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        foreach (string arg in new[] { "exec", "--runtimeconfig", Path.ChangeExtension(player, ".runtimeconfig.json"), player, "--data", dataPath, "--seed", seed.ToString() })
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
