using Xunit;

/// <summary>
/// Ads, from the start program's start. A player past the free loop (two missions done) on a later run (the ad services'
/// first launch is saved) gets the launch interstitial as the map opens: the Chartboost stand-in shows it (ChartboostAd)
/// for 5 s while the map waits. A press on it is a click, which Chartboost holds until the parental age gate is answered.
/// </summary>
public class AdTests
{
    const string LATER_RUN = "{\"RescueBots_Progression\": \"{\\\"CompletedCount\\\":2}\", \"CHARTBOOST_FirstLaunch\": 0, \"APPLOVIN_FirstLaunch\": 0}";
    const string AD = "[ChartboostAd] \"Chartboost interstitial Interstitial\"";
    const string CLICK = "wait 4\npress ChartboostAd\nwait 2\n";
    const string LINK = "[Chartboost] opens the link of the interstitial Interstitial";

    [Fact]
    public void ALaterRunPastTheFreeLoopShowsTheLaunchInterstitialUntilItEnds()
    {
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(LATER_RUN), "wait 4\nshow\nwait 6\nshow\nquit\n");

        Assert.True(output.IndexOf(AD) < output.IndexOf("[Chartboost] closed interstitial Interstitial"));
        Assert.Equal(output.IndexOf(AD), output.LastIndexOf(AD));
        Assert.Contains("AdvertisementHelper: ad shown at Launch", output);
    }

    [Fact]
    public void NoLaunchInterstitialBeforeTheFreeLoopEndsNorForAPaidPlayer()
    {
        string early = PlayerProcess.Run(PlayerProcess.NewDataFolder(LATER_RUN.Replace("2", "1")), "wait 6\nquit\n");
        string paid = PaidPlayer.Run(PlayerProcess.NewDataFolder(LATER_RUN), "wait 6\nquit\n", "BOULDER");

        foreach (string output in new[] { early, paid })
        {
            Assert.Contains("AdvertisementHelper: no ad shown at Launch", output);
            Assert.DoesNotContain("[Chartboost] showInterstitial", output);
        }
    }

    [Fact]
    public void AClickOnTheAdWaitsForTheAgeGateAndAPassOpensTheAdsLink()
    {
        string text = PlayerProcess.RunThroughGate(PlayerProcess.NewDataFolder(LATER_RUN), CLICK, "wait 1\nshow\n");

        Assert.Contains("[Flow] action GO_TO_CHARTBOOST_AGE_GATE_POPUP: MAIN_MENU -> CHARTBOOST_AGE_GATE_POPUP", text);
        int passed = text.IndexOf("[Chartboost] didPassAgeGate True");
        Assert.True(text.IndexOf("[Flow] action SUCCESS: CHARTBOOST_AGE_GATE_POPUP -> MAIN_MENU") < passed && passed < text.IndexOf(LINK));
        Assert.True(text.LastIndexOf(AD) < passed);
    }

    [Fact]
    public void AFailedAgeGateDropsTheClickAndTheAdPlaysOnThenTheMapTakesTapsAgain()
    {
        // Ones are never an answer: whatever the questions' lengths, the second wrong answer comes within four presses.
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(LATER_RUN), CLICK + "press Key1\npress Key1\npress Key1\npress Key1\nwait 1\nshow\nwait 30\ntap 360 640\nwait 2\nquit\n");

        Assert.True(output.IndexOf("[Chartboost] didPassAgeGate False") < output.LastIndexOf(AD));
        Assert.DoesNotContain(LINK, output);
        Assert.Contains("[Flow] action GO_TO_CHARACTER_SELECTION: MAIN_MENU -> CHARACTER_SELECTION", output);
    }
}
