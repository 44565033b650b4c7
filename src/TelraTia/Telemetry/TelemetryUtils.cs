namespace TelraTia.Telemetry
{
    public static class TelemetryUtils
    {
        /// <summary>
        /// The last part of a store product ID: "com.company.game.unlock_all" gives "unlock_all".
        /// </summary>
        public static string ProductNameFromID(string productId)
        {
            if (string.IsNullOrEmpty(productId))
            {
                return string.Empty;
            }
            return productId.Substring(productId.LastIndexOf('.') + 1);
        }
    }
}
