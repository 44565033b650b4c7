using System.Collections.Generic;

namespace TelraTia.Settings.Configurations
{
    /// <summary>
    /// Settings menu setup: the languages it offers, and the handler its Reset action runs (the game
    /// gives it).
    /// </summary>
    public class SettingsConfiguration
    {
        public static ResetHandler ResetHandler { get; set; }

        public List<string> Languages { get; set; } = new List<string>();
    }
}
