/*
 * ShowDialog copies the caller's FlowParameters, adds one entry per reserved key from the
 * builder's properties, and fires FlowAction through the FlowManager singleton. The dialog scene
 * is loaded additively over the current one. The builder can be filled and shown again, because
 * each call builds a new dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace TelraTia.BelnoTra.Views.Dialogs
{
	/// <summary>
	/// Collects a dialog's texts, handlers and extra flow parameters and opens the dialog view
	/// (FlowAction, the dialog prompt unless set) with them.
	/// </summary>
	public class DialogBuilder
	{
		private const string DIALOG_PROMPT_ACTION = "GO_TO_DIALOG_PROMPT";

		/// <summary>
		/// The flow parameters that DialogPromptView reads.
		/// </summary>
		private static class Keys
		{
			public const string IS_LOCALIZED = "IS_LOCALIZED";
			public const string IS_CANCEL_BUTTON_ENABLED = "IS_CANCEL_BUTTON_ENABLED";
			public const string IS_CONFIRM_BUTTON_ENABLED = "IS_CONFIRM_BUTTON_ENABLED";
			public const string IS_CLOSE_BUTTON_ACTIVE = "IS_CLOSE_BUTTON_ACTIVE";
			public const string TITLE = "TITLE";
			public const string MESSAGE = "MESSAGE";
			/// <summary>
			/// The constant names and the string values differ; the view reads the string values,
			/// such as "NO_BUTTON", not the constant names.
			/// </summary>
			public const string CANCEL_BUTTON = "NO_BUTTON";
			public const string CONFIRM_BUTTON = "YES_BUTTON";
			public const string CANCELLED = "CANCELLED_ACTION";
			public const string CONFIRMED = "CONFIRMED_ACTION";
			public const string CLOSED = "CLOSED_ACTION";
		}

		/// <summary>
		/// Replace this to open another dialog view with the same parameter set.
		/// </summary>
		public string FlowAction { get; set; } = DIALOG_PROMPT_ACTION;
		/// <summary>
		/// Get-only: callers add their entries to it. A caller entry under any reserved key, such
		/// as "TITLE", makes the matching Add in ShowDialog throw, because Dictionary.Add rejects
		/// duplicate keys.
		/// </summary>
		public Dictionary<string, object> FlowParameters { get; } = new Dictionary<string, object>();

		public bool IsLocalized { get; set; }
		public bool IsCloseButtonActive { get; set; }
		public string TitleText { get; set; }
		public string MessageText { get; set; }
		public string CancelButtonText { get; set; }
		public string ConfirmButtonText { get; set; }

		public Action Cancelled { get; set; }
		public Action Confirmed { get; set; }
		public Action Closed { get; set; }

		/// <summary>
		/// A button shows when it has a text or a handler.
		/// </summary>
		public void ShowDialog()
		{
			// Copying keeps the reserved keys out of the builder's own FlowParameters, so repeated
			// calls don't collide with entries left by an earlier call.
			Dictionary<string, object> parameters = new Dictionary<string, object>(FlowParameters);
			parameters.Add(Keys.IS_LOCALIZED, IsLocalized);
			parameters.Add(Keys.TITLE, TitleText);
			parameters.Add(Keys.MESSAGE, MessageText);
			parameters.Add(Keys.CANCEL_BUTTON, CancelButtonText);
			parameters.Add(Keys.CONFIRM_BUTTON, ConfirmButtonText);
			// Example: with CancelButtonText "" and Cancelled null, this is false; with
			// CancelButtonText "" and a Cancelled handler set, it is true.
			parameters.Add(Keys.IS_CANCEL_BUTTON_ENABLED, !string.IsNullOrEmpty(CancelButtonText) || Cancelled != null);
			parameters.Add(Keys.IS_CONFIRM_BUTTON_ENABLED, !string.IsNullOrEmpty(ConfirmButtonText) || Confirmed != null);
			parameters.Add(Keys.IS_CLOSE_BUTTON_ACTIVE, IsCloseButtonActive);
			// Handlers are passed even when null, so the view always finds all three keys.
			parameters.Add(Keys.CANCELLED, Cancelled);
			parameters.Add(Keys.CONFIRMED, Confirmed);
			parameters.Add(Keys.CLOSED, Closed);

			SingletonComponent<FlowManager>.Instance.TriggerAction(FlowAction, parameters, null, LoadSceneMode.Additive);
		}
	}
}
