using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// Ads, from the start program's start. The Chartboost stand-in shows the intro ad (ChartboostAd) for 5 s while the intro
/// waits; a press on it is a click, which Chartboost holds until the parental age gate is answered. The ads' timers count
/// real seconds (90 between two interstitials), as a phone's clock does.
/// </summary>
public class AdTests
{
    const string INTRO_AD = "[ChartboostAd] \"Chartboost interstitial IntroVideo\"";
    const string CLICK = "wait 4\npress ChartboostAd\nwait 2\n";
    const string LINK = "[Chartboost] opens the link of the interstitial IntroVideo";
    const string RATED = "{\"RateThisApp_Rated\": 1";
    static readonly string MISSION_FROM_THE_MAP = MissionLoopTests.FIRST_MISSION.Substring(PlayerProcess.FIRST_START.Length) + "wait 20\n";

    [Fact]
    public void AClickOnTheIntroAdWaitsForTheAgeGateAndAPassOpensTheAdsLinkThenTheIntroGoesOn()
    {
        string text = PlayerProcess.RunThroughGate(PlayerProcess.NewDataFolder(), CLICK, "wait 1\n");

        Assert.Contains("[Flow] action GO_TO_CHARTBOOST_AGE_GATE_POPUP: SPLASH -> CHARTBOOST_AGE_GATE_POPUP", text);
        int passed = text.IndexOf("[Chartboost] didPassAgeGate True");
        Assert.True(text.IndexOf("[Flow] action SUCCESS: CHARTBOOST_AGE_GATE_POPUP -> SPLASH") < passed && passed < text.IndexOf(LINK));
        Assert.True(text.LastIndexOf(INTRO_AD) < passed && text.IndexOf(LINK) < text.IndexOf("[Flow] action GO_TO_LEGAL: SPLASH -> LEGAL"));
    }

    [Fact]
    public void AFailedAgeGateDropsTheClickAndTheIntroAdPlaysOnThenTheMapTakesTapsAgain()
    {
        // Ones are never an answer: whatever the questions' lengths, the second wrong answer comes within four presses.
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), CLICK + "press Key1\npress Key1\npress Key1\npress Key1\nwait 1\nshow\n"
            + PlayerProcess.FIRST_START + "wait 12\ntap 1260 640\nwait 2\nquit\n");

        Assert.True(output.IndexOf("[Chartboost] didPassAgeGate False") < output.LastIndexOf(INTRO_AD));
        Assert.DoesNotContain(LINK, output);
        Assert.Contains("[Flow] action GO_TO_CHARACTER_SELECTION: MAIN_MENU -> CHARACTER_SELECTION", output);
    }

    [Fact]
    public void AfterAMissionTheMainMenuInterstitialShowsOnceTheGapSinceTheIntroAdHasPassed()
    {
        var output = new StringBuilder();
        using (Process player = PlayerProcess.Start(PlayerProcess.NewDataFolder(RATED + "}"), "--seed", "1"))
        {
            player.OutputDataReceived += (sender, e) => { lock (output) { output.AppendLine(e.Data); } };
            player.BeginOutputReadLine();
            player.StandardInput.AutoFlush = true;
            player.StandardInput.Write(PlayerProcess.FIRST_START + "wait 12\n");
            // The player looks at the map for a minute and a half before choosing the disaster.
            Thread.Sleep(TimeSpan.FromSeconds(91));
            player.StandardInput.Write(MISSION_FROM_THE_MAP.Substring("wait 12\n".Length) + "quit\n");
            player.StandardInput.Close();
            player.WaitForExit();
        }
        string text = output.ToString();

        Assert.Contains("AdvertisementHelper: no ad shown at Launch", text);
        Assert.True(text.IndexOf("[Flow] view MAIN_MENU OPENED") < text.LastIndexOf("[Chartboost] showInterstitial Interstitial"));
        Assert.Contains("AdvertisementHelper: ad shown at MainMenu", text);
    }

    [Fact]
    public void APaidPlayerOrOneWhoTurnedAdsOffGetsNoAdAtTheIntroNorAfterAMission()
    {
        string paid = PaidPlayer.Run(PlayerProcess.NewDataFolder(RATED + "}"), PlayerProcess.FIRST_START + MISSION_FROM_THE_MAP + "quit\n", "BOULDER");
        string adsOff = PlayerProcess.Run(PlayerProcess.NewDataFolder(RATED + ", \"AdvertisementPromoKey\": 0}"), PlayerProcess.FIRST_START + MISSION_FROM_THE_MAP + "quit\n");

        foreach (string output in new[] { paid, adsOff })
        {
            Assert.DoesNotContain("[Chartboost] showInterstitial", output);
            Assert.Contains("[Flow] action GO_TO_HAZARD_MAP: MINI_GAME -> HAZARD_MAP", output);
            Assert.Contains("AdvertisementHelper: no ad shown at MainMenu", output);
        }
    }
}
