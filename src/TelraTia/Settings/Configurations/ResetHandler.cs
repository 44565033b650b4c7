/*
 * Asks the user to confirm a settings reset with a localized dialog that has cancel and confirm
 * buttons. Either answer triggers the close flow action, and confirming also runs the actions the
 * handler was built with.
 */
using TelraTia.BelnoTra.Views.Dialogs;

namespace TelraTia.Settings.Configurations
{
    /// <summary>
    /// Provides functionality for the Reset action from the Settings menu.
    /// </summary>
    public class ResetHandler : SettingsFunctionHandler
    {
        private static class LocalizationKeys
        {
            /// <summary>
            /// These values are localization keys, not display text, because the dialog is built
            /// with IsLocalized set to true.
            /// </summary>
            public const string CANCEL_BUTTON_TEXT = "CANCEL_BUTTON_MSG";
            public const string CONFIRM_BUTTON_TEXT = "CONFIRM_BUTTON_MSG";
            public const string MESSAGE_TEXT = "RESET_ALL_CONFIRM_MSG";
        }

        private static class FlowActions
        {
            public const string CLOSE = "CLOSE";
        }

        /// <summary>
        /// The given actions are handed to the base class, which runs them through InvokeActions
        /// when the user confirms.
        /// </summary>
        public ResetHandler(params System.Action[] actions) : base(actions) { }

        /// <summary>
        /// Shows a confirmation prompt on whether to reset or not.
        /// </summary>
        public void ShowConfirmationPrompt()
        {
            DialogBuilder dialogBuilder = new DialogBuilder();
            dialogBuilder.IsLocalized = true;
            dialogBuilder.CancelButtonText = LocalizationKeys.CANCEL_BUTTON_TEXT;
            dialogBuilder.ConfirmButtonText = LocalizationKeys.CONFIRM_BUTTON_TEXT;
            dialogBuilder.MessageText = LocalizationKeys.MESSAGE_TEXT;
            dialogBuilder.Cancelled += TriggerCloseFlowAction;
            dialogBuilder.Confirmed += TriggerCloseFlowAction;
            // This is subscribed after the close handler.
            dialogBuilder.Confirmed += InvokeActions;
            dialogBuilder.ShowDialog();
        }

        static void TriggerCloseFlowAction() => TriggerFlowAction(FlowActions.CLOSE);
    }
}
