using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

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
    public const string FIRST_START = "wait 8.5\npress Confirm\nwait 0.2\npress Key1\npress Key9\npress Key8\npress Key0\n";

    public static string Run(string dataPath, string commands, int seed = 1, params string[] options)
    {
        using (Process process = Start(dataPath, new[] { "--seed", seed.ToString() }.Concat(options).ToArray()))
        {
            process.StandardInput.Write(commands);
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    /// <summary>
    /// Plays the commands before up to a parental age gate, answers its multiplication as a grown-up would, reading
    /// it from the screen (the question is random), then plays the commands after and quits. Options go to the
    /// program (--network none...).
    /// </summary>
    public static string RunThroughGate(string dataPath, string before, string after, params string[] options)
    {
        return RunThroughGate(dataPath, before, after, TimeSpan.Zero, "", options);
    }

    /// <summary>
    /// As above, then lets the pause go by in real time (the ads' timers count real seconds) and plays the commands later.
    /// </summary>
    public static string RunThroughGate(string dataPath, string before, string after, TimeSpan pause, string later, params string[] options)
    {
        var output = new StringBuilder();
        using (Process process = Start(dataPath, options))
        {
            process.StandardInput.AutoFlush = true;
            process.ErrorDataReceived += (sender, e) => { lock (output) { output.AppendLine(e.Data); } };
            process.BeginErrorReadLine();
            process.StandardInput.Write(before + "show\n");
            Match question = Regex.Match(ReadUntil(process, output, " = ?\""), "Prompt \"(\\d+) x (\\d+) = \\?\"");
            foreach (char digit in (int.Parse(question.Groups[1].Value) * int.Parse(question.Groups[2].Value)).ToString())
            {
                process.StandardInput.Write("press Key" + digit + "\n");
            }
            process.StandardInput.Write(after);
            Task<string> rest = process.StandardOutput.ReadToEndAsync();
            Thread.Sleep(pause);
            process.StandardInput.Write(later + "quit\n");
            process.StandardInput.Close();
            process.WaitForExit();
            lock (output) { output.Append(rest.Result); }
        }
        return output.ToString();
    }

    internal static Process Start(string dataPath, params string[] options)
    {
        string player = typeof(GameHost).Assembly.Location;
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        foreach (string arg in new[] { "exec", "--runtimeconfig", Path.ChangeExtension(player, ".runtimeconfig.json"), player, "--data", dataPath }.Concat(options))
        {
            info.ArgumentList.Add(arg);
        }
        return Process.Start(info);
    }

    // The output line that holds the text, read as the program prints it (the run fails after a minute without it).
    static string ReadUntil(Process process, StringBuilder output, string text)
    {
        while (true)
        {
            Task<string> read = process.StandardOutput.ReadLineAsync();
            if (!read.Wait(TimeSpan.FromMinutes(1)) || read.Result == null)
            {
                process.Kill();
                throw new Exception("no line with " + text + " in:\n" + output);
            }
            lock (output) { output.AppendLine(read.Result); }
            if (read.Result.Contains(text))
            {
                return read.Result;
            }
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
