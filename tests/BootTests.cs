/*
 * Starts the player on fresh data folders and checks two things. Boot must report each module
 * initializer's success, and the progression saved in PlayerPrefs.json must be what the next start
 * loads, with an unparsable progression falling back to the first avalanche mission. The assembly
 * attribute turns off test parallelization for every test class, so tests that launch players do
 * not overlap across classes.
 */
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
    const string PROGRESSION_KEY = "RescueBots_Progression";

    [Fact]
    public void BootRunsTheModulesAndTheNextStartFindsTheSavedProgression()
    {
        string data = PlayerProcess.NewDataFolder();

        string first = PlayerProcess.Run(data, "wait 1\nquit\n", seed: 1);
        foreach (string module in new[] { "Swrve", "Amplitude", "AppLovin", "Chartboost", "AdvertisementHelper", "LegalRequirements", "MoreApps" })
        {
            Assert.Contains("[ModuleInitializer] " + module + "Initializer: success", first);
        }
        Assert.Equal("active missions: AVALANCHE M1 [LIFT]", PlayerProcess.Line(first, "active missions:"));

        string prefs = Path.Combine(data, "PlayerPrefs.json");
        string saved = File.ReadAllText(prefs);
        Assert.Contains(PROGRESSION_KEY, saved);
        // Swapping the escaped DisasterType inside the saved string proves the second run read the
        // file, because a new progression would show AVALANCHE again.
        File.WriteAllText(prefs, saved.Replace("\\\"DisasterType\\\":\\\"AVALANCHE\\\"", "\\\"DisasterType\\\":\\\"WILDFIRE\\\""));

        string second = PlayerProcess.Run(data, "quit\n", seed: 2);
        Assert.Equal("active missions: WILDFIRE M1 [LIFT]", PlayerProcess.Line(second, "active missions:"));
    }

    [Fact]
    public void AnUnreadableSaveStartsTheProgressionAgain()
    {
        string data = PlayerProcess.NewDataFolder("{\"" + PROGRESSION_KEY + "\": \"{not json\"}");

        string output = PlayerProcess.Run(data, "quit\n");

        Assert.Equal("active missions: AVALANCHE M1 [LIFT]", PlayerProcess.Line(output, "active missions:"));
    }
}
