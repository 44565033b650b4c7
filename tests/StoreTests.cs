using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// The store, from the start program's start: a player past the first two missions (the save says so) sees the paid
/// bots locked in character selection; a tap on one opens the store, buy opens the parental age gate, and only a
/// passed gate sends the purchase to the billing stand-in, which answers unpaid. The gate's question is random, so
/// the passing test reads it from the screen and answers it in the same run.
/// </summary>
public class StoreTests
{
    const string SAVE = "{\"RescueBots_Progression\": \"{\\\"ActiveMissions\\\":[{\\\"Requirements\\\":[\\\"HOOK\\\",\\\"RACE\\\"],\\\"MissionId\\\":\\\"M3\\\","
        + "\\\"DisasterType\\\":\\\"VOLCANO\\\",\\\"MissionType\\\":\\\"RescueBots.Progression.MissionData\\\"}],\\\"CompletedCount\\\":2}\"}";
    // The VOLCANO button stands at world (-600, 100); Boulder is a paid bot.
    const string TO_GATE = PlayerProcess.FIRST_START + "wait 12\ntap 360 640\nwait 4\npress Boulder\nwait 5\npress Buy\nwait 2\n";
    const string TO_STORE = "[Flow] action GO_TO_STORE: CHARACTER_SELECTION -> STORE";
    const string PURCHASE = "Purchasing stand-in: purchase of UNLOCK_ALL";

    [Fact]
    public void APassedAgeGateSendsThePurchaseToTheBillingWhichDeclinesItAndTheBotStaysLocked()
    {
        var output = new StringBuilder();
        using (Process player = Start(SavedPlayer(), output))
        {
            player.StandardInput.Write(TO_GATE + "show\n");
            Match question = Regex.Match(ReadUntil(player, output, " = ?\""), "Prompt \"(\\d+) x (\\d+) = \\?\"");
            Assert.True(question.Success);
            string answer = (int.Parse(question.Groups[1].Value) * int.Parse(question.Groups[2].Value)).ToString();
            foreach (char digit in answer)
            {
                player.StandardInput.Write("press Key" + digit + "\n");
            }
            player.StandardInput.Write("wait 2\npress Back\nwait 4\npress Boulder\nwait 3\nquit\n");
            player.StandardInput.Close();
            string rest = player.StandardOutput.ReadToEnd();
            player.WaitForExit();
            output.Append(rest);
        }
        string text = output.ToString();

        Assert.Contains("[Flow] action SUCCESS: AGE_GATE_POPUP -> STORE", text);
        Assert.Contains(PURCHASE + " failed: unpaid", text);
        Assert.Contains("[Flow] action GO_TO_CHARACTER_SELECTION: STORE -> CHARACTER_SELECTION", text);
        // Still locked: its portrait leads to the store again.
        Assert.NotEqual(text.IndexOf(TO_STORE), text.LastIndexOf(TO_STORE));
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
        string data = PlayerProcess.NewDataFolder(SAVE);
        return data;
    }

    static Process Start(string dataPath, StringBuilder output)
    {
        string player = typeof(GameHost).Assembly.Location;
        var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
        foreach (string arg in new[] { "exec", "--runtimeconfig", Path.ChangeExtension(player, ".runtimeconfig.json"), player, "--data", dataPath })
        {
            info.ArgumentList.Add(arg);
        }
        Process process = Process.Start(info);
        process.StandardInput.AutoFlush = true;
        process.ErrorDataReceived += (sender, e) => { lock (output) { output.AppendLine(e.Data); } };
        process.BeginErrorReadLine();
        return process;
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
}
