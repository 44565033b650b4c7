/*
 * Reads the "NewUser" flag, which defaults to true when never saved, and at once stores false, so
 * the returning-user path can run at most once per save. Only a user whose flag was still set and
 * who has a saved disaster FTUX key gets the message box, and the state finishes when that box
 * closes.
 */
using UnityEngine;
using TelraTia.UnityIAP;
using RescueBots.Utilities;

/// <summary>
/// Returning user state.
/// </summary>
public class MainMenuReturningUserState : MainMenuState
{
	#region Const

	protected const string SAVE_MANAGER_NEW_USER_KEY = "NewUser";
	protected const string SAVE_DISASTER_FTUX_KEY = "Disaster_FTUX_Active";

	#endregion

	#region override funcs

	public override void OnBegin()
	{
		base.OnBegin();

		bool isNewUser = SaveManager.Instance.Load(SAVE_MANAGER_NEW_USER_KEY, true);
		SaveManager.Instance.Save(SAVE_MANAGER_NEW_USER_KEY, false);

		if (isNewUser && SaveManager.Instance.ContainsKey(SAVE_DISASTER_FTUX_KEY))
		{
			CheckPreviousPurchase();
			ShowReturningUserMessage();
		}
		else
		{
			m_IsDone = true;
		}
	}
	#endregion

	private void OnReturningUserMessageClosed()
	{
		m_IsDone = true;
	}

	private void CheckPreviousPurchase()
	{
		// check if they had an UNLOCK_ALL equivalent in any platform
		if (StoreUtilities.GetNumberOfBotsAvailable() >= 4)
		{
			SingletonComponent<Store>.Instance.GetProduct("UNLOCK_ALL").PurchaseCount += 1;
		}
	}

	private void ShowReturningUserMessage()
	{
		string message = LocalizationManager.Instance.GetLocalizedString("RETURNING_USER");
		// The same callback is passed for both closing actions, so either one ends the state.
		GenericFunctions.ShowNotificationMessageBox(message, null, OnReturningUserMessageClosed, OnReturningUserMessageClosed);
	}
}
