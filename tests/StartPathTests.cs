/*
 * Follows a new player's first start from the intro ad, through the legal popup, to the birth-year
 * gate, and checks what a later start skips. Tests read the PlayerPrefs.json written into the data
 * folder to see which choices were saved. The last test calls the age-gate library directly rather
 * than running the app.
 */
using System.Collections.Generic;
using System.IO;
using TelraTia.AgeGates.Challenges;
using UnityEngine;
using Xunit;

/// <summary>
/// A first start's screens between the static screen and the disaster map, from the start program's start: the intro
/// ad, the legal popup and the ad warning's birth-year gate. The popup opens about 2.4 s after the start; the gate
/// opens as it is confirmed; four keys make a year.
/// </summary>
public class StartPathTests
{
    /// <summary>
    /// The 8.5 s wait covers the intro ad and the popup opening; the link is pressed before Confirm
    /// so the test can check the opened page.
    /// </summary>
    const string TO_GATE = "wait 8.5\nshow\npress Link(Clone)\npress Confirm\nwait 0.2\nshow\n";
    /// <summary>
    /// ADULT types the year 1980, and CHILD types 2020.
    /// </summary>
    const string ADULT = "press Key1\npress Key9\npress Key8\npress Key0\n";
    const string CHILD = "press Key2\npress Key0\npress Key2\npress Key0\n";
    const string LINK = "[LegalPrompt/Links/Anchor/Link(Clone)]";
    const string MAP_OPENED = "[Flow] view MAIN_MENU OPENED";

    static string Prefs(string data)
    {
        return File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"));
    }

    [Fact]
    public void AFirstStartSeesTheIntroAdTheLegalPopupAndTheBirthYearGateBeforeTheMapAndTheNextStartGoesStraightThere()
    {
        string data = PlayerProcess.NewDataFolder();

        string first = PlayerProcess.Run(data, TO_GATE + ADULT + "wait 1\nquit\n");
        int opened = first.IndexOf("[Flow] view SPLASH OPENED");
        int closed = first.IndexOf("[Chartboost] closed interstitial IntroVideo");
        // opened > 0 also proves the splash line was found; the ad both shows and closes after the
        // splash opens.
        Assert.True(opened > 0 && first.IndexOf("[Chartboost] showing interstitial IntroVideo") > opened && closed > opened);
        // The legal popup opens only after the ad has closed.
        Assert.True(first.IndexOf("[Flow] action GO_TO_LEGAL: SPLASH -> LEGAL") > closed);
        Assert.Contains("LegalPrompt/Message \"We have updated our Privacy Policy. Please read it to learn how we handle your information.\"", first);
        Assert.Contains("OpenURL: https://www.example.com/privacy", first);
        Assert.Contains("[AdvertisementAgeGate/AgeGate/Key9]", first);
        Assert.True(first.IndexOf("[Flow] action GO_TO_MAIN_MENU: ADVERTISEMENT_AGE_GATE -> MAIN_MENU") > first.IndexOf("press Key8: fired"));
        Assert.Contains(MAP_OPENED, first);
        string prefs = Prefs(data);
        Assert.Contains("\"LastShownConfigKey\": \"LEGAL_POPUP_MESSAGE\"", prefs);
        Assert.Contains("\"PASSED_ADVERTISEMENT_AGEGATE\": 1", prefs);

        // The second start gets an ad but no legal popup and no gate, because the first start
        // saved both answers.
        string second = PlayerProcess.Run(data, "wait 9\nquit\n");
        Assert.Contains("AdvertisementHelper: ad shown at IntroVideo", second);
        Assert.DoesNotContain("GO_TO_LEGAL_PROMPT", second);
        Assert.Contains(MAP_OPENED, second);
    }

    [Fact]
    public void OfflineTheStartShowsNoAdAndThePopupHidesItsLinks()
    {
        string output = PlayerProcess.Run(PlayerProcess.NewDataFolder(), TO_GATE + ADULT + "wait 1\nquit\n", 1, "--network", "none");

        Assert.DoesNotContain("showInterstitial", output);
        Assert.Contains("LegalPrompt/Title \"Privacy Policy\"", output);
        Assert.DoesNotContain(LINK, output);
        Assert.DoesNotContain("OpenURL", output);
        Assert.Contains(MAP_OPENED, output);
    }

    [Fact]
    public void AChildsYearIsAskedAgainThenASecondOneEndsTheRunAndIsSaved()
    {
        string data = PlayerProcess.NewDataFolder();

        string output = PlayerProcess.Run(data, TO_GATE + CHILD + "show\n" + CHILD + "show\nwait 1\nquit\n");

        // Quit must come after the last gate screen, and no gate line may follow it.
        int quit = output.IndexOf("Application.Quit");
        Assert.True(quit > output.LastIndexOf("[AdvertisementAgeGate/AgeGate/Key9]"));
        Assert.DoesNotContain("[AdvertisementAgeGate", output.Substring(quit));
        Assert.DoesNotContain(MAP_OPENED, output);
        // The refused gate is still saved, as 0.
        Assert.Contains("\"PASSED_ADVERTISEMENT_AGEGATE\": 0", Prefs(data));
    }

    [Fact]
    public void APaidPlayerGetsNoIntroAdAndNoBirthYearGate()
    {
        string data = PlayerProcess.NewDataFolder();

        // A player who owns BOULDER skips the ad and the gate, yet the gate flag is saved as
        // passed.
        string output = PaidPlayer.Run(data, TO_GATE + "wait 1\nquit\n", "BOULDER");

        Assert.DoesNotContain("showInterstitial", output);
        Assert.Contains(LINK, output);
        Assert.DoesNotContain("[AdvertisementAgeGate", output);
        Assert.Contains(MAP_OPENED, output);
        Assert.Contains("\"PASSED_ADVERTISEMENT_AGEGATE\": 1", Prefs(data));
    }

    [Fact]
    public void AnAgeGateThatAsksTheAgeLetsAnyAgeInItsDefaultRangePass()
    {
        // The engine state is reset before the library is used outside the app.
        EngineHost.Reset();
        var responses = new List<AgeGateChallenge.eResponse>();

        // The result comes back through the callback, so responses collects every reply; exactly
        // one SUCCESS is expected.
        new MixedAudienceChallenge().Attempt("30", responses.Add);

        Assert.Equal(new[] { AgeGateChallenge.eResponse.SUCCESS }, responses);
    }
}
