using System;
using System.Collections;
using System.Collections.Generic;
using TelraTia.BelnoTra.Views.Dialogs;
using UnityEngine;

/// <summary>
/// Helpers shared by the game's screens.
/// </summary>
public static class GenericFunctions
{
    private const string OK_BUTTON_TEXT = "OK_BUTTON_MSG";
    private const string NO_INTERNET_MESSAGE_TEXT = "NO_INTERNET_POPUP_MSG";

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

    /// <summary>
    /// Tells the player that the internet cannot be reached.
    /// </summary>
    public static void ShowNoWifiPopup()
    {
        ShowNotificationMessageBox(LocalizationManager.Instance.GetLocalizedString(NO_INTERNET_MESSAGE_TEXT), null, null, null);
    }

    /// <summary>
    /// A coroutine that waits until Cody's lines have all been spoken, then the delay, then calls
    /// onVOEnded.
    /// </summary>
    public static IEnumerator WaitForVOEnded(Action onVOEnded, float delay = 0f)
    {
        while (!SingletonComponent<CodyController>.Instance.IsQueueEmpty)
        {
            yield return null;
        }

        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        if (onVOEnded != null)
        {
            onVOEnded();
        }
    }

    /// <summary>
    /// Adds to result every transform under parent (at any depth) whose name contains childName,
    /// parents before their children.
    /// </summary>
    public static void FindChildByName(Transform parent, ref List<Transform> result, string childName)
    {
        if (parent == null || string.IsNullOrEmpty(childName))
        {
            return;
        }

        foreach (Transform child in parent)
        {
            if (child.name.Contains(childName))
            {
                result.Add(child);
            }
            FindChildByName(child, ref result, childName);
        }
    }

    public static bool IsIphone()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }
}
