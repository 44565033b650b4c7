/*
 * Keeps two counters in SaveManager across launches, the session count and the total spent, and
 * sends them to LandanoTelemetry as user properties along with the last completed mission and the
 * active mission ids. StartSession increments the session count and resends the saved total. Each
 * purchase adds to the saved total before it is sent.
 */
using System.Collections.Generic;
using System.Globalization;
using RescueBots.Progression;
using TelraTia.Telemetry;

/// <summary>
/// The player's properties sent with telemetry: sessions, missions and purchases.
/// </summary>
public static class RescueBotsUserProperties
{
    private const string SESSION_COUNT_SAVE_KEY = "RescueBots_SessionCount";
    private const string TOTAL_SPENT_SAVE_KEY = "RescueBots_TotalSpent";

    private const string SESSION_COUNT = "SessionCount";
    private const string TOTAL_SPENT = "TotalSpent";
    private const string LAST_COMPLETED_MISSION = "LastCompletedMission";
    private const string ACTIVE_MISSIONS = "ActiveMissions";

    public static void StartSession()
    {
        // On a first launch nothing is stored, so the default 0 plus 1 gives 1.
        int sessionCount = SaveManager.Instance.Load(SESSION_COUNT_SAVE_KEY, 0) + 1;
        SaveManager.Instance.Save(SESSION_COUNT_SAVE_KEY, sessionCount);

        LandanoTelemetry.SetUserProperty(SESSION_COUNT, sessionCount.ToString());
        // The invariant culture keeps a decimal point, as in 4.99, whatever the device's locale.
        LandanoTelemetry.SetUserProperty(TOTAL_SPENT, SaveManager.Instance.Load(TOTAL_SPENT_SAVE_KEY, 0f).ToString(CultureInfo.InvariantCulture));
    }

    public static void OnMissionCompleted(string missionId)
    {
        LandanoTelemetry.SetUserProperty(LAST_COMPLETED_MISSION, missionId);
    }

    /// <summary>
    /// Sends the active missions' ids, comma-separated in list order.
    /// </summary>
    public static void OnMissionListUpdated(List<MissionData> activeMissions)
    {
        List<string> missionIds = activeMissions.ConvertAll(x => x.MissionId);
        // Ids A and B are sent as "A,B", and an empty list sends an empty string.
        LandanoTelemetry.SetUserProperty(ACTIVE_MISSIONS, string.Join(",", missionIds.ToArray()));
    }

    public static void OnPurchaseCompleted(float price)
    {
        // The total is kept as a float sum, so 0.99 and then 4.99 saves about 5.98, within float
        // rounding.
        float totalSpent = SaveManager.Instance.Load(TOTAL_SPENT_SAVE_KEY, 0f) + price;
        SaveManager.Instance.Save(TOTAL_SPENT_SAVE_KEY, totalSpent);

        LandanoTelemetry.SetUserProperty(TOTAL_SPENT, totalSpent.ToString(CultureInfo.InvariantCulture));
    }
}
