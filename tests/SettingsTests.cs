/*
 * Drives the app through PlayerProcess with command scripts such as wait, press, tap, show and
 * quit, then checks the text it prints: flow actions, opened and closed views, control states and
 * logged events. Every test except the launch-telemetry one reaches the settings gate through
 * TO_GATE, then either passes it with RunThroughGate or answers it wrongly with Run. Tests about
 * saved choices run twice on one data folder, so the second run starts from what the first one
 * saved. SAVE seeds two completed missions with VOLCANO M3 active.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The settings menu, from the start program's start: the map's settings button opens the parental age gate, and a
/// passed gate opens settings (the INFO view) with its language toggles, sound and ad toggles, Reset, EULA, the store
/// and close. Choices are saved and kept on the next start.
/// </summary>
public class SettingsTests
{
    // A player past the first two missions, whose map shows the volcano and the earthquake.
    const string SAVE = "{\"RescueBots_Progression\": \"{\\\"ActiveMissions\\\":[{\\\"Requirements\\\":[\\\"HOOK\\\",\\\"RACE\\\"],\\\"MissionId\\\":\\\"M3\\\","
        + "\\\"DisasterType\\\":\\\"VOLCANO\\\",\\\"MissionType\\\":\\\"RescueBots.Progression.MissionData\\\"}],\\\"CompletedCount\\\":2}\"}";
    /// <summary>
    /// The waits let the map and then the gate open before the next command. The script stops at
    /// the gate, so each test chooses how to answer it.
    /// </summary>
    const string TO_GATE = PlayerProcess.FIRST_START + "wait 12\npress Settings\nwait 2\n";
    const string OPENED = "[Flow] view INFO OPENED";

    [Fact]
    public void APassedGateOpensSettingsWithItsTogglesAndButtons()
    {
        // The last script runs once the gate is passed; show lists the settings controls with the
        // states the loop below expects.
        string output = PlayerProcess.RunThroughGate(PlayerProcess.NewDataFolder(), TO_GATE, "wait 3\nshow\n");

        Assert.Contains("[Flow] action GO_TO_AGE_GATE_POPUP: MAIN_MENU -> AGE_GATE_POPUP", output);
        Assert.Contains(OPENED, output);
        // These are the states on a new data folder: English on, French off, and every sound and
        // ad toggle on.
        foreach (string item in new[] { "[Info/Language/English] on", "[Info/Language/French] off", "[Info/Music] on", "[Info/SoundEffects] on",
            "[Info/Voiceovers] on", "[Info/Ads] on", "[Info/Reset]", "[Info/EULA]", "[Info/StoreButton]", "[Info/Close]" })
        {
            Assert.Contains(item, output);
        }
    }

    [Fact]
    public void ATapOnTheMapUnderTheGateStartsNothingAndTheGateStays()
    {
        // The button of the first mission's disaster, the avalanche, lies under the gate.
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), TO_GATE + "tap 1260 640\nwait 3\nshow\nquit\n");

        // With no character-selection action and no gate close, the tap stayed with the gate; the
        // prompt label still on screen confirms it.
        Assert.DoesNotContain("GO_TO_CHARACTER_SELECTION", output);
        Assert.DoesNotContain("[Flow] view AGE_GATE_POPUP CLOSED", output);
        Assert.Contains("AgeGate/UI/Labels/Prompt", output);
    }

    [Fact]
    public void AWrongAnswerTwiceOpensNothing()
    {
        // Ones are never an answer: whatever the questions' lengths, the second wrong answer comes within four presses.
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), TO_GATE + "press Key1\npress Key1\npress Key1\npress Key1\nwait 2\nquit\n");

        // A FAILED result closes the gate back to the map, so GO_TO_INFO never happens.
        Assert.Contains("result: FAILED", output);
        Assert.Contains("[Flow] action CLOSE: AGE_GATE_POPUP -> MAIN_MENU", output);
        Assert.DoesNotContain("GO_TO_INFO", output);
    }

    [Fact]
    public void FrenchChosenTurnsTheMapFrenchAndTheNextStartKeepsIt()
    {
        string data = PlayerProcess.NewDataFolder(SAVE);
        string output = PlayerProcess.RunThroughGate(data, TO_GATE, "wait 3\npress French\nwait 1\nshow\n");
        // The second run stops on the map without opening settings, so a French name there can
        // only come from the saved choice.
        string next = PlayerProcess.Run(data, PlayerProcess.FIRST_START + "wait 12\nshow\nquit\n");

        Assert.Contains("DisasterMap/MainMenu/VOLCANO/Name \"Volcan\"", output);
        // The two runs check different disasters; both are on the map for a player seeded with
        // SAVE.
        Assert.Contains("DisasterMap/MainMenu/EARTHQUAKE/Name \"Tremblement de terre\"", next);
    }

    [Fact]
    public void MusicAndAdsTurnedOffAreSavedAndAppliedOnTheNextStart()
    {
        string data = PlayerProcess.NewDataFolder();
        // The output is not needed; this run only has to save the two toggles.
        PlayerProcess.RunThroughGate(data, TO_GATE, "wait 3\npress Music\npress Ads\nwait 1\n");
        string next = PlayerProcess.RunThroughGate(data, TO_GATE, "wait 3\nshow\n");

        // The next start's telemetry already reports Music off, and Sound Effects still on shows
        // that only the pressed toggles changed.
        Assert.Contains("logEvent Settings.Settings_Music {result: Off}", next);
        Assert.Contains("[Info/Music] off", next);
        Assert.Contains("[Info/SoundEffects] on", next);
        Assert.Contains("[Info/Ads] off", next);
    }

    [Fact]
    public void ResetConfirmedReturnsToTheIntroWithTheProgressCleared()
    {
        string data = PlayerProcess.NewDataFolder(SAVE);
        // The first Confirm accepts the reset; the second dismisses the message, which leads to
        // GO_TO_INTRO.
        string output = PlayerProcess.RunThroughGate(data, TO_GATE, "wait 3\npress Reset\nwait 2\npress Confirm\nwait 3\nshow\npress Confirm\nwait 3\n");
        string next = PlayerProcess.Run(data, "wait 1\nquit\n");

        Assert.Contains("DialogPrompt/Message \"All progress has been reset.\"", output);
        Assert.Contains("[Flow] action GO_TO_INTRO: DIALOG_PROMPT -> MAIN_MENU", output);
        // After the reset, the active mission is AVALANCHE M1 with LIFT rather than SAVE's VOLCANO
        // M3.
        Assert.Contains("active missions: AVALANCHE M1 [LIFT]", next);
    }

    [Fact]
    public void ResetCancelledKeepsTheProgress()
    {
        string data = PlayerProcess.NewDataFolder(SAVE);
        string output = PlayerProcess.RunThroughGate(data, TO_GATE, "wait 3\npress Reset\nwait 2\npress Cancel\nwait 3\n");
        string next = PlayerProcess.Run(data, "wait 1\nquit\n");

        Assert.Contains("[Flow] action CLOSE: DIALOG_PROMPT -> INFO", output);
        Assert.DoesNotContain("GO_TO_INTRO", output);
        // Cancel leaves SAVE's mission in place on the next start.
        Assert.Contains("active missions: VOLCANO M3", next);
    }

    [Theory]
    [InlineData("wifi", "OpenURL: http://www.studio.example/?p=eula")]
    [InlineData("none", "DialogPrompt/Message \"No internet connection.")]
    public void EulaOpensItsPageOnlineAndTheNoInternetPopupOffline(string network, string expected)
    {
        // The trailing arguments set the process's network state, so one test covers both
        // branches.
        string output = PlayerProcess.RunThroughGate(PlayerProcess.NewDataFolder(), TO_GATE, "wait 3\npress EULA\nwait 2\nshow\n", "--network", network);

        Assert.Contains(expected, output);
    }

    [Fact]
    public void TheStoreFromSettingsBuysWithoutAGateAndGoesBackToSettings()
    {
        string output = PlayerProcess.RunThroughGate(PlayerProcess.NewDataFolder(), TO_GATE, "wait 3\npress StoreButton\nwait 5\npress Buy\nwait 2\npress Back\nwait 4\n");

        Assert.Contains("Purchasing stand-in: purchase of UNLOCK_ALL failed: unpaid", output);
        // Only the settings gate appears; Buy inside the store opened from settings opens no
        // second gate.
        Assert.Equal(1, output.Split('\n').Count(line => line.Contains("GO_TO_AGE_GATE_POPUP")));
        Assert.Contains("[Flow] action GO_TO_INFO: STORE -> INFO", output);
    }

    [Fact]
    public void TheLaunchTelemetryIsLoggedOnceAStart()
    {
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), "wait 2\nquit\n");

        // Exactly one session event per start, even though several settings events are logged too.
        Assert.Equal(1, output.Split('\n').Count(line => line.Contains("logEvent Session_User_Type {result: FREE}")));
        Assert.Contains("logEvent Settings.Settings_Music {result: On}", output);
        Assert.Contains("logEvent Settings.Settings_VoiceOvers {result: On}", output);
    }
}
