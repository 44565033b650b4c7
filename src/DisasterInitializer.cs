/*
 * Game-specific startup asset. InitializeGame wires singletons, preference keys, the settings
 * reset handler and the ad helper's free-loop check. A settings reset runs GameResetAndRestart,
 * which resets missions, saves the first-load flag and shows a localized notice. Closing that
 * notice returns to the intro flow.
 */
using UnityEngine;
using TelraTia.Settings.Configurations;
using TelraTia.Initialization;
using TelraTia.UnityIAP.UI;
using Landano.Advertisements;

[CreateAssetMenu(fileName = "GameInitializer", menuName = "ScriptableObjects/Hero Adventures/Game Initializer")]
public class DisasterInitializer : GameInitializer
{
  const string CONFIG_KEY_FREE_LOOP_MISSION_COUNT = "FreeLoopMissionCount";
  const int DEFAULT_FREE_LOOP_MISSION_COUNT = 2;

  [SerializeField] GameObject m_BlackCameraPrefab;

  public static void GameReset()
  {
    MissionManager.Instance.Reset();

    SaveManager.Instance.Save("SAVE_MANAGER_GAME_FIRST_LOAD", true);
  }

  #region Initialization Methods

  protected override void InitializeGame()
  {
    MissionManager.PrewarmInstance();
    
    RescueBotsUserProperties.StartSession();

    StoreEventNotifications.PurchaseSucceededWithCrossPromo = null;

    SettingsConfiguration.ResetHandler = new ResetHandler(GameResetAndRestart);
    UserPreferences.MobileDataEnabledKey = "MobileDataEnabled";
    UserPreferences.MusicEnabledKey = "MusicEnabled";
    UserPreferences.SoundEffectsEnabledKey = "SoundEffectsEnabled";
    UserPreferences.VoiceoversEnabledKey = "VoiceoversEnabled";
    UserPreferences.Load();

    // Setup the callbacks needed for the advertisement helper
    AdvertisementHelper.IsFreeLoopCompleted = IsFreeLoopCompleted;

    BackgroundColorCameraManager.InitializeBackgroundCamera(m_BlackCameraPrefab, Color.black);
  }

  #endregion

  private static void GameResetAndRestart()
  {
    Telemetry.ConfirmReset();

    GameReset();

    var message = LocalizationManager.Instance.GetLocalizedString("RESET_ALL_COMPLETE");
    // onClose and onComplete share one handler, so the box leads back to the intro however it is
    // dismissed.
    GenericFunctions.ShowNotificationMessageBox(message, null, onClose:OnResetConfirmationClosed, onComplete:OnResetConfirmationClosed);
  }

  private static void OnResetConfirmationClosed()
  {
    AudioManager.Instance.StopMusic();
    SingletonComponent<FlowManager>.Instance.TriggerAction("GO_TO_INTRO", arguments: null, onFinish: null, loadSceneMode: UnityEngine.SceneManagement.LoadSceneMode.Additive);
  }

  static bool IsFreeLoopCompleted()
  {
    // The free loop counts as done once completed missions reach the configured count, with 2 as
    // the default. For example, 2 completed missions and no configured value returns true, while 1
    // returns false.
    return MissionManager.Instance.CompletedMissionCount >= ConfigurationManager.Instance.GetIntValue(CONFIG_KEY_FREE_LOOP_MISSION_COUNT, DEFAULT_FREE_LOOP_MISSION_COUNT);
  }
}
