namespace TelraTia.Telemetry
{
    using System.Globalization;
    using TelraTia.Telemetry.Services;

    /// <summary>
    /// The device's country, sent with the user properties of every telemetry service.
    /// </summary>
    public static class TelemetryLocationInfo
    {
        private const string COUNTRY_PROPERTY = "Country";

        public static void Initialize()
        {
            TelemetryServiceManager.SetUserProperty(COUNTRY_PROPERTY, () => RegionInfo.CurrentRegion.TwoLetterISORegionName);
        }
    }
}
