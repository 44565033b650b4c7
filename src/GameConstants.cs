/// <summary>
/// Flow actions that lead from the store back to the game's screens.
/// </summary>
public static class GameConstants
{
    public const string DISASTER_MAP_KEY = "GO_TO_MAIN_MENU";
    public const string CHARACTER_SELECTION_KEY = "GO_TO_CHARACTER_SELECTION";
    public const string SETTINGS_KEY = "GO_TO_INFO";
}
