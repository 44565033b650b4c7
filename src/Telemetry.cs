/*
 * Each public method sends one game event with a fixed name and alternating key and value strings;
 * Log pairs those strings into a dictionary and passes it to the telemetry logger. The disaster
 * timer is started and ended with the same event name and the same disaster parameter. The
 * first-served timer is only ended in this class, and no parameters go with it.
 */
using System.Collections.Generic;
using TelraTia.Telemetry;

/// <summary>
/// The game's telemetry events, each sent through LandanoTelemetry with its parameters.
/// </summary>
public static class Telemetry
{
    /// <summary>
    /// These are the parameter keys shared by several events, so the same key is spelled the same
    /// way in every event.
    /// </summary>
    private const string DISASTER = "Disaster";
    private const string MINIGAME = "Minigame";
    /// <summary>
    /// Each timer name is passed to both the start call and the end call.
    /// </summary>
    private const string DISASTER_TIMER = "Timer.Disaster";
    private const string IAP_FIRST_SERVED_TIMER = "Timer.IAPFirstServed";

    /// <summary>
    /// The arguments alternate key and value. For example, Disaster_Completed("Flood", "42") logs
    /// "Disaster.Completed" with {Disaster: Flood, Seconds: 42}.
    /// </summary>
    public static void BaseView_Scene(string forced) { Log("BaseView.Scene", "Forced", forced); }
    public static void BaseView_Scene_DangerMeter(string position) { Log("BaseView.Scene.DangerMeter", "Position", position); }
    public static void BaseView_Scene_DangerMeter_FTUX(string position) { Log("BaseView.Scene.DangerMeter.FTUX", "Position", position); }
    public static void Bots_Selected(string bot) { Log("Bots.Selected", "Bot", bot); }
    public static void CloseCharacterSelect(string bots, string duration) { Log("CharacterSelect.Close", "Bots", bots, "Duration", duration); }
    public static void CloseDisasterMap(string duration) { Log("DisasterMap.Close", "Duration", duration); }
    public static void ConfirmReset() { Log("Settings.Reset.Confirmed"); }
    /// <summary>
    /// The hazard is logged under the "Minigame" key, not under a "Hazard" key.
    /// </summary>
    public static void ContinueButton_Tapped(string hazard) { Log("ContinueButton.Tapped", MINIGAME, hazard); }
    public static void Disaster_Completed(string disaster, string seconds) { Log("Disaster.Completed", DISASTER, disaster, "Seconds", seconds); }
    public static void Disaster_Payoff_Completed(string disaster) { Log("Disaster.Payoff.Completed", DISASTER, disaster); }
    public static void Disaster_PlayButton_Tapped(string disaster) { Log("Disaster.PlayButton.Tapped", DISASTER, disaster); }
    public static void Disaster_Press_Play(string disaster) { Log("Disaster.Press.Play", DISASTER, disaster); }
    public static void Disaster_Started(string disaster) { Log("Disaster.Started", DISASTER, disaster); }
    public static void HomeButton_Tapped(string hazard) { Log("HomeButton.Tapped", MINIGAME, hazard); }
    public static void Minigame_Selected(string hazard, string disaster) { Log("Minigame.Selected", MINIGAME, hazard, DISASTER, disaster); }
    public static void PauseButton_Tapped(string hazard) { Log("PauseButton.Tapped", MINIGAME, hazard); }
    public static void RescueTip_Completed(string disaster) { Log("RescueTip.Completed", DISASTER, disaster); }
    public static void Transform_Scene(string mode) { Log("Transform.Scene", "Mode", mode); }

    public static void Timer_Disaster_Start_Timer(string disaster)
    {
        LandanoTelemetry.StartTimedEvent(DISASTER_TIMER, Parameters(DISASTER, disaster));
    }

    public static void Timer_Disaster_End_Timer(string disaster)
    {
        LandanoTelemetry.EndTimedEvent(DISASTER_TIMER, Parameters(DISASTER, disaster));
    }

    public static void Timer_IAPFirstServed_End_Timer()
    {
        LandanoTelemetry.EndTimedEvent(IAP_FIRST_SERVED_TIMER);
    }

    /// <summary>
    /// An event with no parameters, such as ConfirmReset, gets an empty array and so sends an empty
    /// dictionary.
    /// </summary>
    private static void Log(string eventName, params string[] keysAndValues)
    {
        LandanoTelemetry.LogEvent(eventName, Parameters(keysAndValues));
    }

    /// <summary>
    /// Pairs a key with the value after it.
    /// </summary>
    private static Dictionary<string, string> Parameters(params string[] keysAndValues)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // The test i + 1 < Length stops before a trailing key that has no value. With three
        // strings, only the first pair is kept. A repeated key keeps its last value, because the
        // indexer overwrites where Add would throw.
        for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
        {
            parameters[keysAndValues[i]] = keysAndValues[i + 1];
        }
        return parameters;
    }
}
