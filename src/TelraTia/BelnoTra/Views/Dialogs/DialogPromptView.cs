/*
 * Dialog view driven by a flow parameter dictionary: on load it reads callbacks, button flags and
 * texts from it, fills or hides the title, message, scrollable message and button areas, and
 * clones the confirm button for each extra named action. Cancel and confirm releases call the
 * stored callbacks, the close button asks the FlowManager to close, and closing the view calls the
 * closed callback. When the internet flag is set, the view subscribes to reachability changes on
 * load and unsubscribes on close, prefixing an offline notice to the message and disabling confirm
 * while offline. Regaining focus after some other view was last active closes the dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TelraTia.BelnoTra.Views.Dialogs
{
	public class DialogPromptView : BUIView
	{
		private const string DEBUG_TAG = "BelnoTra";
		private const string NO_INTERNET_POPUP_MSG_KEY = "NO_INTERNET_POPUP_MSG";
		/// <summary>
		/// Maximum auto-sized text size on non-tablet devices when TEXT_SIZE_OVERRIDE is -1 or
		/// lower.
		/// </summary>
		public const int PHONE_TEXT_SIZE = 50;
		public const int TABLET_TEXT_SIZE = 32;
		/// <summary>
		/// Each holds at most the one handler assigned in InitializeActions; they are raised by the
		/// button handlers and OnViewClosed.
		/// </summary>
		private event System.Action m_Cancelled;
		private event System.Action m_Closed;
		private event System.Action m_Confirmed;

		[Header("BelnoTra Dialog View")]

#pragma warning disable CS0618

		//  Background button, if it exists.
		[Tooltip("The background/overlay button.")][SerializeField]
		private BUIButton m_BackgroundButton;

		//  Cancel button, if it exists.
		[Tooltip("The \"no\" button.")][SerializeField]
		private BUIButton m_CancelButton;

		//  Close button, if it exists.
		[Tooltip("The button used to close the view.")][SerializeField]
		private BUIButton m_CloseButton;

		//  Confirm button, if it exists.
		[Tooltip("The \"yes\" button.")][SerializeField]
		private BUIButton m_ConfirmButton;

		//  Message to display on the dialog, if any.
		[Tooltip("The message underneath the title.")][SerializeField]
		private BUIText m_Message;

		//  Scrollable message, if it exists.
		[Tooltip("The scrollable message underneath the title.")][SerializeField]
		private BUITextContent m_ScrollableMessage;

		//  Title of the dialog, if any.
		[Tooltip("The title at the top of the dialog.")][SerializeField]
		private BUIText m_Title;

		//  RectTranform which contains the buttons.
		[Tooltip("The RectTransform containing optional buttons.")][SerializeField]
		private RectTransform m_ButtonsContainer;

		//  RectTransform which contains the message.
		[Tooltip("The RectTransform which contains the message text.")][SerializeField]
		private RectTransform m_MessageContainer;

		//  RectTransform which contains the scrollable message.
		[Tooltip("The RectTransform which contains the scrollable message text.")][SerializeField]
		private RectTransform m_ScrollableMessageContainer;

		//  RectTransform which contains the title.
		[Tooltip("The RectTransform which contains the title text.")][SerializeField]
		private RectTransform m_TitleContainer;

		//  Overlay displayed when the dialog is opened.
		[Tooltip("The RectTransform which contains the overlay.")][SerializeField]
		private GameObject m_Overlay;

#pragma warning restore CS0618
		/// <summary>
		/// Kept so the same delegate registered in OnViewLoaded can be passed to UnRegisterCallback
		/// in OnViewClosed.
		/// </summary>
		LandanoInternetReachability.OnReacheabiltyChanged m_InternetReachabilityCallback;
		protected override void Awake()
		{
			base.Awake();
			// Clears button, message and title text so serialized text is not shown before
			// OnViewLoaded fills the fields.
			ClearAllText();
		}

		protected override void OnViewClosed()
		{
			base.OnViewClosed();
			if(m_Closed != null)
			{
				m_Closed();
			}
			// Same flag that decided whether OnViewLoaded registered the callback.
			if(this.GetParameterValue<bool>(FlowParameterKeys.IS_INTERNET_ENABLED))
			{
				LandanoInternetReachability.Instance.UnRegisterCallback(m_InternetReachabilityCallback);
			}
		}

		public override void OnViewLoaded(Dictionary<string, object> parameters)
		{
			base.OnViewLoaded(parameters);
			// Read once and shared by button and content setup.
			bool isLocalized = IsLocalized(parameters);

			InitializeActions(parameters);
			InitializeButtons(parameters, isLocalized);
			InitializeContent(parameters, isLocalized);

			// Subscribes after InitializeContent, so the initial message is already set when
			// reachability callbacks start rewriting it.
			if(this.GetParameterValue<bool>(FlowParameterKeys.IS_INTERNET_ENABLED))
			{
				m_InternetReachabilityCallback =  new LandanoInternetReachability.OnReacheabiltyChanged(OnInternetStatusChanged);
				LandanoInternetReachability.Instance.RegisterCallback(m_InternetReachabilityCallback);
			}
		}
		protected override void OnFocusGain()
		{
			base.OnFocusGain();

			// FromViewKey differs from the last active view when focus returns from some view
			// other than the one that opened this dialog.
			if (SingletonComponent<FlowManager>.Instance.LastActiveViewKey != FromViewKey)
			{
				CloseView();
			}
		}

		/// <summary>
		/// A null list and null entries are skipped.
		/// </summary>
		private static void ApplyStyle(Styles.BUIStyleResource style, IList<Styles.IBUIStylable> stylables)
		{
			if (stylables != null)
			{
				for (int i = 0; i < stylables.Count; i++)
				{
					Styles.IBUIStylable stylable = stylables[i];
					if (stylable != null)
					{
						stylable.Style = style;
					}
				}
			}
		}

		/// <summary>
		/// Does nothing when no FlowManager exists.
		/// </summary>
		private static void CloseView()
		{
			if (!SingletonComponent<FlowManager>.IsInstanceNull)
			{
				SingletonComponent<FlowManager>.Instance.TriggerAction(FlowActions.CLOSE);
			}
		}

		/// <summary>
		/// Returns an empty string for a null dictionary, a missing key or a non-string value;
		/// literal backslash-n pairs become newlines, e.g. "A\\nB" shows as two lines.
		/// </summary>
		private static string GetFlowParameterText(IDictionary<string, object> parameters, string key)
		{
			string result = string.Empty;

			if (parameters != null && parameters.ContainsKey(key))
			{
				string text = parameters[key] as string;
				if (text != null)
				{
					result = text.Replace("\\n", "\n");
				}
			}

			return result;
		}

		/// <summary>
		/// Only a stored bool true gives true; a missing key or any other type gives false.
		/// </summary>
		private static bool IsLocalized(IDictionary<string, object> parameters)
		{
			bool result = false;

			if (parameters != null && parameters.ContainsKey(FlowParameterKeys.IS_LOCALIZED))
			{
				object @object = parameters[FlowParameterKeys.IS_LOCALIZED];

				if (@object is bool)
				{
					result = (bool)@object;
				}
			}

			return result;
		}

		private static void SetButtonActive(BUIButton button, bool isActive)
		{
			if (button != null)
			{
				button.gameObject.SetActive(isActive);
			}
		}

		private static void SetText(BUIButton button, string value, bool isLocalizationKey = false)
		{
			if (button != null)
			{
				SetText(button.Text, value, isLocalizationKey);
			}
		}

		/// <summary>
		/// A null value leaves the text unchanged; otherwise the value is set either as a
		/// localization key or as literal text.
		/// </summary>
		private static void SetText(BUIText text, string value, bool isLocalizationKey = false)
		{
			if (text != null && value != null)
			{
				if (isLocalizationKey)
				{
					text.LocalizationKey = value;
				}
				else
				{
					text.Value = value;
				}
			}
		}

		private void ClearAllText()
		{
			SetText(m_CancelButton, string.Empty);
			SetText(m_ConfirmButton, string.Empty);
			SetText(m_Message, string.Empty);
			SetText(m_Title, string.Empty);
		}

		/// <summary>
		/// Empty text or a null action creates nothing and returns null. The clone of the confirm
		/// button goes under the same parent and is named from the text, e.g. "Retry" gives
		/// "RetryButton". InitializeButtons creates clones before it sets the confirm button's
		/// text, so they start from its Awake state with text cleared.
		/// </summary>
		private BUIButton CreateButton(string text, Action action, bool isLocalized = false)
		{
			BUIButton result = null;

			if (!string.IsNullOrEmpty(text) && action != null)
			{
				result = Instantiate(m_ConfirmButton);
				result.name = string.Format("{0}Button", text);
				result.transform.SetParent(m_ConfirmButton.transform.parent, false);

				result.Released += delegate
				{
					action();
				};

				SetText(result, text, isLocalized);
			}

			return result;
		}

		/// <summary>
		/// A value that is not an Action gives null. Cancel, close and confirm handlers each
		/// replace the previous one.
		/// </summary>
		private void InitializeActions(IDictionary<string, object> parameters)
		{
			if (parameters != null)
			{
				if (parameters.ContainsKey(FlowParameterKeys.Actions.CANCELLED))
				{
					m_Cancelled = parameters[FlowParameterKeys.Actions.CANCELLED] as Action;
				}

				if (parameters.ContainsKey(FlowParameterKeys.Actions.CLOSED))
				{
					m_Closed = parameters[FlowParameterKeys.Actions.CLOSED] as Action;
				}

				if (parameters.ContainsKey(FlowParameterKeys.Actions.CONFIRMED))
				{
					m_Confirmed = parameters[FlowParameterKeys.Actions.CONFIRMED] as Action;
				}
			}
		}

		private void InitializeButtons(IDictionary<string, object> parameters, bool isLocalized)
		{
			if (m_BackgroundButton != null)
			{
				m_BackgroundButton.enabled = this.GetParameterValue<bool>(FlowParameterKeys.IS_BACKGROUND_BUTTON_ENABLED);
			}

			string cancelButtonText = GetFlowParameterText(parameters, FlowParameterKeys.Text.CANCEL_BUTTON);
			bool isCancelEnabled = this.GetParameterValue<bool>(FlowParameterKeys.IS_CANCEL_BUTTON_ENABLED);

			string confirmButtonText = GetFlowParameterText(parameters, FlowParameterKeys.Text.CONFIRM_BUTTON);
			bool isConfirmEnabled = this.GetParameterValue<bool>(FlowParameterKeys.IS_CONFIRM_BUTTON_ENABLED);

			IDictionary<string, Action> dynamicButtons = this.GetParameterValue<IDictionary<string, Action>>(FlowParameterKeys.DYNAMIC_BUTTONS);

			// The buttons area stays visible if there is any dynamic button or cancel or confirm
			// is enabled; otherwise the whole container is hidden.
			bool hasButtons = dynamicButtons != null && dynamicButtons.Count > 0;
			hasButtons |= isCancelEnabled;
			hasButtons |= isConfirmEnabled;

			if (hasButtons)
			{
				// Any override above -1 caps text size on non-tablets, e.g. 40 gives 40 and -1
				// gives PHONE_TEXT_SIZE (50); 0 also counts as an override.
				int textSizeOverride = this.GetParameterValue<int> (FlowParameterKeys.Text.TEXT_SIZE_OVERRIDE);

				if (dynamicButtons != null)
				{
					foreach (KeyValuePair<string, Action> entry in dynamicButtons)
					{
						CreateButton(entry.Key, entry.Value, isLocalized);
					}
				}
				if (isCancelEnabled)
				{
					// With empty cancel text the button keeps the text cleared in Awake and its
					// current size limit.
					if (!string.IsNullOrEmpty(cancelButtonText))
					{
						SetText(m_CancelButton, cancelButtonText, isLocalized);
						if(!HardwareManager.Instance.IsTablet())
						{
							m_CancelButton.Text.resizeTextMaxSize = textSizeOverride > -1 ? textSizeOverride : PHONE_TEXT_SIZE;
						}
					}

					if (m_CancelButton != null)
					{
						// Removing before adding keeps repeated loads from stacking duplicate
						// handlers.
						m_CancelButton.Released -= OnCancelButtonReleased;
						m_CancelButton.Released += OnCancelButtonReleased;
					}
				}
				else
				{
					// A disabled button is deactivated, not just left blank.
					SetButtonActive(m_CancelButton, false);
				}

				if (isConfirmEnabled)
				{
					if (!string.IsNullOrEmpty(confirmButtonText))
					{
						SetText(m_ConfirmButton, confirmButtonText, isLocalized);
						if(!HardwareManager.Instance.IsTablet())
						{
							m_ConfirmButton.Text.resizeTextMaxSize = textSizeOverride > -1 ? textSizeOverride : PHONE_TEXT_SIZE;
						}
					}

					if (m_ConfirmButton != null)
					{
						m_ConfirmButton.Released -= OnConfirmButtonReleased;
						m_ConfirmButton.Released += OnConfirmButtonReleased;
					}
				}
				else
				{
					SetButtonActive(m_ConfirmButton, false);
				}
			}
			else
			{
				if (m_ButtonsContainer != null)
				{
					m_ButtonsContainer.gameObject.SetActive(false);
				}
			}

			if (m_CloseButton != null)
			{
				bool isCloseButtonActive = this.GetParameterValue<bool>(FlowParameterKeys.IS_CLOSE_BUTTON_ACTIVE);
				
				// Activation follows the flag on every load; the handler uses the same
				// remove-then-add pattern.
				SetButtonActive(m_CloseButton, isCloseButtonActive);

				m_CloseButton.Released -= OnCloseButtonReleased;
				m_CloseButton.Released += OnCloseButtonReleased;
			}
		}

		private void InitializeContent(IDictionary<string, object> parameters, bool isLocalized)
		{
			string messageText = GetFlowParameterText(parameters, FlowParameterKeys.Text.MESSAGE);
			int textSizeOverride = this.GetParameterValue<int> (FlowParameterKeys.Text.TEXT_SIZE_OVERRIDE);
			//  IF a message text is found...
			if (!string.IsNullOrEmpty(messageText))
			{
				//  IF a message container exists...
				if (m_MessageContainer != null)
				{
					//  Enable the message container.
					m_MessageContainer.gameObject.SetActive(true);
				}

				//  Set the displayed text.
				SetText(m_Message, messageText, isLocalized);
				if(!HardwareManager.Instance.IsTablet())
				{
					m_Message.resizeTextMaxSize = textSizeOverride > -1 ? textSizeOverride : PHONE_TEXT_SIZE;
				}
			}
			//  ELSE a message could not be found...
			else
			{
				//  IF a message container exists...
				if (m_MessageContainer != null)
				{
					//  Disable the message container.
					m_MessageContainer.gameObject.SetActive(false);
				}

				//  Clear displayed text.
				SetText(m_Message, string.Empty);
			}

			string scrollableMessageText = GetFlowParameterText(parameters, FlowParameterKeys.Text.SCROLLABLE_MESSAGE);

			if (!string.IsNullOrEmpty(scrollableMessageText))
			{
				if(m_ScrollableMessageContainer != null)
				{
					m_ScrollableMessageContainer.gameObject.SetActive(true);
				}

				if(m_ScrollableMessage != null)
				{
					if(isLocalized)
					{
						// The scrollable text is looked up through LocalizationManager here,
						// because BUITextContent only takes a Value.
						m_ScrollableMessage.Value = LocalizationManager.Instance.GetLocalizedString(scrollableMessageText);
					}
					else
					{
						m_ScrollableMessage.Value = scrollableMessageText;
					}
				}
			}
			else
			{
				if(m_ScrollableMessageContainer != null)
				{
					m_ScrollableMessageContainer.gameObject.SetActive(false);
				}

				if(m_ScrollableMessage != null)
				{
					m_ScrollableMessage.Value = string.Empty;
				}
			}

			string titleText = GetFlowParameterText(parameters, FlowParameterKeys.Text.TITLE);
			if (!string.IsNullOrEmpty(titleText))
			{
				SetText(m_Title, titleText, isLocalized);
				if(!HardwareManager.Instance.IsTablet())
				{
					m_Title.resizeTextMaxSize = textSizeOverride > -1 ? textSizeOverride : PHONE_TEXT_SIZE;
				}
			}
			else if (m_TitleContainer != null)
			{
				m_TitleContainer.gameObject.SetActive(false);
			}

			// Each supplied RectTransform is moved under the message container and given this
			// view's style on all stylable children. Entries are skipped when no message container
			// exists. With no message text that container was deactivated above, so added content
			// is inactive as well.
			IList<RectTransform> dynamicContent = this.GetParameterValue<IList<RectTransform>>(FlowParameterKeys.DYNAMIC_CONTENT);
			if (dynamicContent != null)
			{
				for (int i = 0; i < dynamicContent.Count; i++)
				{
					RectTransform content = dynamicContent[i];
					if (content != null
						&& m_MessageContainer != null)
					{
						content.SetParent(m_MessageContainer, false);

						Styles.IBUIStylable[] stylables = content.GetComponentsInChildren<Styles.IBUIStylable>();
						ApplyStyle(m_Style, stylables);
					}
				}
			}

			if(m_Overlay != null)
			{
				m_Overlay.SetActive(this.GetParameterValue<bool>(FlowParameterKeys.IS_OVERLAY_ENABLED));
			}
		}

		private void OnCancelButtonReleased(IBUIButton button)
		{
			if (m_Cancelled != null)
			{
				m_Cancelled();
			}
		}

		/// <summary>
		/// Close goes through the FlowManager; m_Closed is raised later from OnViewClosed.
		/// </summary>
		private void OnCloseButtonReleased(IBUIButton button)
		{
			SingletonComponent<FlowManager>.Instance.TriggerAction(FlowActions.CLOSE);
		}

		private void OnConfirmButtonReleased(IBUIButton button)
		{
			if (m_Confirmed != null)
			{
				m_Confirmed();
			}
		}

		/// <summary>
		/// Rebuilds the message from the stored parameters on every call, so repeated offline
		/// events do not stack notices. Localization happens here because SetText below is given a
		/// literal value. Offline gives "&lt;notice&gt;\n\n&lt;message&gt;".
		/// </summary>
		private void OnInternetStatusChanged(bool isInternetReachable)
		{
			string messageText = GetFlowParameterText(m_Parameters, FlowParameterKeys.Text.MESSAGE);
			if (string.IsNullOrEmpty(messageText))
			{
				messageText = string.Empty;
			}
			else if (IsLocalized(m_Parameters))
			{
				messageText = LocalizationManager.Instance.GetLocalizedString(messageText);
			}
			if (!isInternetReachable)
			{
				messageText =  LocalizationManager.Instance.GetLocalizedString(NO_INTERNET_POPUP_MSG_KEY) + "\n\n" + messageText;
			}

			SetText(m_Message, messageText);

			string messageConfirmButtonText = GetFlowParameterText(m_Parameters, FlowParameterKeys.Text.CONFIRM_BUTTON );
			// Confirm's interactable state is toggled only when confirm text was supplied.
			bool hasMessageConfirmButton = m_ConfirmButton != null 
				&& !string.IsNullOrEmpty(messageConfirmButtonText)
					;

			if(hasMessageConfirmButton)
			{
				m_ConfirmButton.Interactable = isInternetReachable;
			}
			if (m_CloseButton != null)
			{
				bool isCloseButtonActive = this.GetParameterValue<bool>(FlowParameterKeys.IS_CLOSE_BUTTON_ACTIVE);
				RectTransform rectTransform = m_CloseButton.image.GetComponent<RectTransform>();
				// When the close button is active, it is drawn 1.25 times larger while offline and
				// reset to normal scale when online.
				if(isCloseButtonActive && rectTransform != null)
				{
					if(isInternetReachable)
					{						
						m_CloseButton.image.GetComponent<RectTransform>().localScale = Vector3.one;
					}
					else
					{
						m_CloseButton.image.GetComponent<RectTransform>().localScale = new Vector3(1.25f, 1.25f, 1.0f);
					}

				}
			}
		}

		private static class FlowActions
		{
			public const string CLOSE = "CLOSE";
		}

		/// <summary>
		/// Public keys callers use to fill the parameter dictionary read in OnViewLoaded and
		/// OnInternetStatusChanged.
		/// </summary>
		public static class FlowParameterKeys
		{
			public const string DYNAMIC_BUTTONS = "DYNAMIC_BUTTONS";
			public const string DYNAMIC_CONTENT = "DYNAMIC_CONTENT";
			public const string IS_BACKGROUND_BUTTON_ENABLED = "IS_BACKGROUND_BUTTON_ENABLED";
			public const string IS_OVERLAY_ENABLED = "IS_OVERLAY_ENABLED";
			public const string IS_LOCALIZED = "IS_LOCALIZED";
			public const string IS_CLOSE_BUTTON_ACTIVE = "IS_CLOSE_BUTTON_ACTIVE";
			public const string IS_INTERNET_ENABLED = "IS_INTERNET_ENABLED";
			public const string IS_CONFIRM_BUTTON_ENABLED = "IS_CONFIRM_BUTTON_ENABLED";
			public const string IS_CANCEL_BUTTON_ENABLED = "IS_CANCEL_BUTTON_ENABLED";
			public static class Actions
			{
				public const string CANCELLED = "CANCELLED_ACTION";
				public const string CLOSED = "CLOSED_ACTION";
				public const string CONFIRMED = "CONFIRMED_ACTION";
			}

			public static class Text
			{
				public const string CANCEL_BUTTON = "NO_BUTTON";
				public const string CONFIRM_BUTTON = "YES_BUTTON";
				public const string MESSAGE = "MESSAGE";
				public const string TITLE = "TITLE";
				public const string SCROLLABLE_MESSAGE = "SCROLLABLE_MESSAGE";
				public const string TEXT_SIZE_OVERRIDE = "TEXT_SIZE_OVERRIDE";
			}
		}
	}
}
