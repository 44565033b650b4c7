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

	/// <summary>
	/// True when the prompt opens; it is a view over the current one, which regains focus when
	/// the prompt closes.
	/// </summary>
	public bool TriggerPopup()
	{
		if (!SingletonComponent<LandanoInternetReachability>.Instance.IsInternetReachable || SaveManager.Instance.Load(RATED_KEY, false))
		{
			return false;
		}
		return SingletonComponent<FlowManager>.Instance.TriggerAction(PROMPT_ACTION);
	}

	public void HandleRateItPressed()
	{
		SaveManager.Instance.Save(RATED_KEY, true);
		Application.OpenURL(STORE_PAGE_URL + Application.identifier);
	}
}
