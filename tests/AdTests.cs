using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// Ads, from the start program's start. The Chartboost stand-in shows the intro ad (ChartboostAd) for 5 s while the intro
/// waits, covering the screen; a press or a tap on it is a click, which Chartboost holds until the parental age gate is answered. The ads' timers count
/// real seconds (90 between two interstitials), as a phone's clock does. The networks are asked in the order of
/// ListOfAdServices (no PriorityType: Chartboost first, AppLovin when Chartboost shows nothing); AppLovin shows no ad on
/// its first launch nor before the free loop (two missions) is done. A player who saved the ad toggle off gets no intro
/// ad; turned on in settings, the first interstitial comes back from character selection ("HomeButton").
/// </summary>
public class AdTests
{
    const string INTRO_AD = "[ChartboostAd] \"Chartboost interstitial IntroVideo\"";
    const string CLICK = "wait 4\npress ChartboostAd\nwait 2\n";
    const string LINK = "[Chartboost] opens the link of the interstitial IntroVideo";
    const string RATED = "{\"RateThisApp_Rated\": 1";
    const string TO_SETTINGS_GATE = PlayerProcess.FIRST_START + "wait 12\npress Settings\nwait 2\n";
    const string HOME_BUTTON = "link landano://TriggerAction/go_to_character_selection\nwait 3\npress Back\nwait 10\n";
    const string HOME_SHOWN = "AdvertisementHelper: ad shown at HomeButton";
    const string EXPIRED = "provider: CHARTBOOST, location_name: HomeButton, error_code: AD_CACHE_EXPIRED";
    const string APPLOVIN_SHOWS = "[AppLovin] ShowInterstitial Interstitial";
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
        // The ad covers the screen: a tap anywhere on it is the click. Ones are never an answer: whatever the questions'
        // lengths, the second wrong answer comes within four presses.
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), "wait 4\ntap 200 900\nwait 2\npress Key1\npress Key1\npress Key1\npress Key1\nwait 1\nshow\n"
            + PlayerProcess.FIRST_START + "wait 12\ntap 1260 640\nwait 2\nquit\n");

        int failed = output.IndexOf("[Chartboost] didPassAgeGate False");
        Assert.True(failed >= 0 && failed < output.LastIndexOf(INTRO_AD));
        Assert.DoesNotContain(LINK, output);
        Assert.Contains("[Flow] action GO_TO_CHARACTER_SELECTION: MAIN_MENU -> CHARACTER_SELECTION", output);
    }

    static string AdsOff(string appLovinFirstLaunch, int completed)
    {
        return "{\"AdvertisementPromoKey\": 0, " + appLovinFirstLaunch + "\"RescueBots_Progression\": \"{\\\"CompletedCount\\\":" + completed + "}\"}";
    }

    [Fact]
    public async Task OnceTheGapHasPassedAMissionBringsTheMainMenuInterstitialAndASpentChartboostAdAtHomeButtonIsCachedAgainAndFallsToAppLovinPastItsFirstLaunchAndTheFreeLoop()
    {
        const string NOT_FIRST = "\"APPLOVIN_FirstLaunch\": 0, ";
        // These runs wait side by side with the mission's: the first HomeButton ad, then the gap, then the next.
        Task<string[]> homeButton = Task.WhenAll(new[] { AdsOff(NOT_FIRST, 2), AdsOff("", 2), AdsOff(NOT_FIRST, 1) }.Select(prefs => Task.Run(() =>
            PlayerProcess.RunThroughGate(PlayerProcess.NewDataFolder(prefs), TO_SETTINGS_GATE, "wait 3\npress Ads\npress Close\nwait 2\n" + HOME_BUTTON,
                TimeSpan.FromSeconds(91), HOME_BUTTON))));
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

        string[] outputs = await homeButton;
        foreach (string home in outputs)
        {
            int chartboost = home.IndexOf("[Chartboost] showInterstitial Interstitial"), expired = home.IndexOf(EXPIRED);
            Assert.True(0 < chartboost && chartboost < home.IndexOf(HOME_SHOWN) && home.IndexOf(HOME_SHOWN) < expired);
            Assert.True(expired < home.LastIndexOf("[Chartboost] cacheInterstitial Interstitial"));
        }
        Assert.True(outputs[0].IndexOf(EXPIRED) < outputs[0].IndexOf(APPLOVIN_SHOWS) && outputs[0].IndexOf(APPLOVIN_SHOWS) < outputs[0].LastIndexOf(HOME_SHOWN));
        foreach (string home in outputs.Skip(1))
        {
            Assert.DoesNotContain(APPLOVIN_SHOWS, home);
            Assert.Contains("AdvertisementHelper: no ad shown at HomeButton", home);
        }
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
