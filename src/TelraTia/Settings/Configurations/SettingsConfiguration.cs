namespace TelraTia.Settings.Configurations
{
    /// <summary>
    /// Settings menu setup; the game gives it the handler its Reset action runs.
    /// </summary>
    public class SettingsConfiguration
    {
        public static ResetHandler ResetHandler { get; set; }
    }
}
