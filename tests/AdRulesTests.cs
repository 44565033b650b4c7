using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// The interstitial rules in the shipped configuration, from the start program's start. The networks are asked in the
/// order of ListOfAdServices (no PriorityType: Chartboost first, AppLovin when Chartboost shows nothing); AppLovin shows
/// no ad on its first launch nor before the free loop (two missions) is done. A player who saved the ad toggle off gets
/// no intro ad; turned on in settings, the first interstitial comes back from character selection ("HomeButton").
/// </summary>
public class AdRulesTests
{
    const string TO_SETTINGS_GATE = PlayerProcess.FIRST_START + "wait 12\npress Settings\nwait 2\n";
    const string HOME_BUTTON = "link landano://TriggerAction/go_to_character_selection\nwait 3\npress Back\nwait 10\n";
    const string SHOWN = "AdvertisementHelper: ad shown at HomeButton";
    const string EXPIRED = "provider: CHARTBOOST, location_name: HomeButton, error_code: AD_CACHE_EXPIRED";
    const string APPLOVIN_SHOWS = "[AppLovin] ShowInterstitial Interstitial";

    static string AdsOff(string appLovinFirstLaunch, int completed)
    {
        return "{\"AdvertisementPromoKey\": 0, " + appLovinFirstLaunch + "\"RescueBots_Progression\": \"{\\\"CompletedCount\\\":" + completed + "}\"}";
    }

    [Fact]
    public void ChartboostIsAskedFirstAndWhenItsAdIsSpentItCachesAgainAndAppLovinShowsOnlyPastItsFirstLaunchAndTheFreeLoop()
    {
        const string NOT_FIRST = "\"APPLOVIN_FirstLaunch\": 0, ";
        // Side by side, each run waits once for the 90 real seconds between two interstitials.
        string[] outputs = Task.WhenAll(new[] { AdsOff(NOT_FIRST, 2), AdsOff("", 2), AdsOff(NOT_FIRST, 1) }.Select(prefs => Task.Run(() =>
            PlayerProcess.RunThroughGate(PlayerProcess.NewDataFolder(prefs), TO_SETTINGS_GATE, "wait 3\npress Ads\npress Close\nwait 2\n" + HOME_BUTTON,
                TimeSpan.FromSeconds(91), HOME_BUTTON)))).Result;

        foreach (string output in outputs)
        {
            int chartboost = output.IndexOf("[Chartboost] showInterstitial Interstitial"), expired = output.IndexOf(EXPIRED);
            Assert.True(0 < chartboost && chartboost < output.IndexOf(SHOWN) && output.IndexOf(SHOWN) < expired);
            Assert.True(expired < output.LastIndexOf("[Chartboost] cacheInterstitial Interstitial"));
        }
        Assert.True(outputs[0].IndexOf(EXPIRED) < outputs[0].IndexOf(APPLOVIN_SHOWS) && outputs[0].IndexOf(APPLOVIN_SHOWS) < outputs[0].LastIndexOf(SHOWN));
        foreach (string output in outputs.Skip(1))
        {
            Assert.DoesNotContain(APPLOVIN_SHOWS, output);
            Assert.Contains("AdvertisementHelper: no ad shown at HomeButton", output);
        }
    }
}
