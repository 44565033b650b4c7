using TelraTia.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using TelraTia.BelnoTra.Views.Dialogs;
using Landano.Hardware;
using Landano.LegalRequirements.Popup.Telemetry;

namespace Landano.LegalRequirements.Popup
{
	#pragma warning disable 0649
	public class LegalView : View
	{
		#region Static Definitions
		private const string NEXT_ACTION_KEY = "NEXT_ACTION";
		private const string ACTION_KEY = "GO_TO_LEGAL_PROMPT";

		private class SaveKeys
		{
			public const string LAST_SHOWN_APP_VERSION = "LastShownAppVersion";
			public const string LAST_SHOWN_CONFIG_KEY = "LastShownConfigKey";
		}

		#endregion

		#region Fields

		private string m_ActionKey;

		#endregion

		protected override void OnViewOpened()
		{
			base.OnViewOpened();

			// Grab the action key, but don't use it yet
			m_ActionKey = (string)FlowManager.Instance.CurrentView.GetParameter(NEXT_ACTION_KEY);

			if (ShouldShowPopup())
			{
				DialogBuilder builder = new DialogBuilder();
				builder.FlowAction = ACTION_KEY;
				builder.IsLocalized = true;
				builder.TitleText = LegalRequirementsInitializer.Configuration.TitleKey;
				builder.MessageText = LegalRequirementsInitializer.Configuration.MessageKey;
				builder.IsCloseButtonActive = LegalRequirementsInitializer.Configuration.ShowCloseButton;
				builder.FlowParameters.Add(LegalPromptView.CONFIG_KEY, LegalRequirementsInitializer.Configuration);

				builder.Closed += OnClose;
				builder.Confirmed += OnConfirmed;

				LegalPopupTelemetry.LogEvent(LegalPopupTelemetry.Events.POPUP_SHOWN);

				builder.ShowDialog();
			}
			else
			{
				OnClose();
			}
		}

		private void SaveLastShown()
		{
			SaveManager.Instance.Save(SaveKeys.LAST_SHOWN_APP_VERSION , Application.version);
			SaveManager.Instance.Save(SaveKeys.LAST_SHOWN_CONFIG_KEY, LegalRequirementsInitializer.Configuration.MessageKey);
		}

		/// <summary>
		/// Determine if we should show this currently loaded message, based upon the last loaded.
		/// </summary>
		private  bool ShouldShowCurrentPopup()
		{
			bool shouldShow = false;

			var lastAppVersion = SaveManager.Instance.Load(SaveKeys.LAST_SHOWN_APP_VERSION, string.Empty);
			var lastConfigKey = SaveManager.Instance.Load(SaveKeys.LAST_SHOWN_CONFIG_KEY, string.Empty);

			if (Application.version != lastAppVersion || lastConfigKey != LegalRequirementsInitializer.Configuration.MessageKey)
			{
				shouldShow = true;
			}

			return shouldShow;
		}

		private bool ShouldShowPopup()
		{
			if (LegalRequirementsInitializer.Configuration == null)
			{
				return false;
			}
			bool shouldShow = LegalRequirementsInitializer.Configuration.Enabled;
			shouldShow &= HasLocalizedString(LegalRequirementsInitializer.Configuration.MessageKey);
			shouldShow &= ShouldShowCurrentPopup();

			if (IsInternalDevice() && LegalRequirementsInitializer.Configuration.InternalForceShow)
			{
				shouldShow = true;
			}

			return shouldShow;
		}

		static bool IsInternalDevice()
		{
			bool state = false;
#if UNITY_IOS || UNITY_ANDROID

			state = Device.IsInternal;
#else
            DevSettings devSettings = Resources.Load("DevSettings") as DevSettings;
            if (devSettings)
            {
                state = true;
            }
#endif
			return state;
		}

		static bool HasLocalizedString(string key)
		{
			bool hasStringKey = false;
			if (!string.IsNullOrEmpty(key))
			{
				string localizedText = LocalizationManager.Instance.GetLocalizedString(key);
				hasStringKey = !string.IsNullOrEmpty(localizedText) && !string.Equals(key, localizedText);
			}

			return hasStringKey;
		}

		#region Callbacks

		private void OnClose()
		{
			FlowManager.Instance.TriggerAction(m_ActionKey, null, null, LoadSceneMode.Additive);
		}

		private void OnConfirmed()
		{
			SaveLastShown();
			OnClose();
		}

		#endregion
	}
}
