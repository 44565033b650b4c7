using System;
using TelraTia.BelnoTra.Views.Dialogs;

/// <summary>
/// Helpers shared by the game's screens.
/// </summary>
public static class GenericFunctions
{
    private const string OK_BUTTON_TEXT = "OK_BUTTON_MSG";

    /// <summary>
    /// A box with the message and one button: onComplete runs when the button is pressed, onClose
    /// when the box is closed otherwise.
    /// </summary>
    public static void ShowNotificationMessageBox(string message, string title, Action onClose, Action onComplete)
    {
        DialogBuilder dialogBuilder = new DialogBuilder();
        dialogBuilder.TitleText = title;
        dialogBuilder.MessageText = message;
        dialogBuilder.ConfirmButtonText = LocalizationManager.Instance.GetLocalizedString(OK_BUTTON_TEXT);
        dialogBuilder.Closed += onClose;
        dialogBuilder.Confirmed += onComplete;
        dialogBuilder.ShowDialog();
    }
}
