using TelraTia.BelnoTra.Views.Dialogs;
using UnityEngine;

/// <summary>
/// Asks the player to rate the game in its store. Rating needs the store, so the prompt is skipped
/// offline and once the player has rated.
/// </summary>
public class RateThisAppManager : SingletonComponent<RateThisAppManager>
{
	private const string RATED_KEY = "RateThisApp_Rated";
	private const string PROMPT_ACTION = "GO_TO_RATE_THIS_APP";
	private const string STORE_PAGE_URL = "market://details?id=";
	private const string CLOSE_ACTION = "CLOSE";
	private const string MESSAGE_TEXT = "RATE_THIS_APP_MSG";
	private const string RATE_BUTTON_TEXT = "RATE_THIS_APP_BUTTON_MSG";
	private const string CANCEL_BUTTON_TEXT = "CANCEL_BUTTON_MSG";

	/// <summary>
	/// True when the prompt opens; it is a dialog over the current view, which regains focus when
	/// the prompt closes. Rate closes it and opens the store page; cancel only closes it.
	/// </summary>
	public bool TriggerPopup()
	{
		if (!SingletonComponent<LandanoInternetReachability>.Instance.IsInternetReachable || SaveManager.Instance.Load(RATED_KEY, false))
		{
			return false;
		}
		DialogBuilder dialogBuilder = new DialogBuilder();
		dialogBuilder.FlowAction = PROMPT_ACTION;
		dialogBuilder.IsLocalized = true;
		dialogBuilder.MessageText = MESSAGE_TEXT;
		dialogBuilder.ConfirmButtonText = RATE_BUTTON_TEXT;
		dialogBuilder.CancelButtonText = CANCEL_BUTTON_TEXT;
		dialogBuilder.Confirmed += Close;
		dialogBuilder.Confirmed += HandleRateItPressed;
		dialogBuilder.Cancelled += Close;
		dialogBuilder.ShowDialog();
		return true;
	}

	private static void Close()
	{
		SingletonComponent<FlowManager>.Instance.TriggerAction(CLOSE_ACTION);
	}

	public void HandleRateItPressed()
	{
		SaveManager.Instance.Save(RATED_KEY, true);
		Application.OpenURL(STORE_PAGE_URL + Application.identifier);
	}
}
