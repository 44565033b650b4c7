public enum UIUserNotificationActivationMode
{
	/// <summary>
	/// Two activation modes with implicit values: foreground is 0 and background is 1.
	/// </summary>
	UIUserNotificationActivationModeForeground,
	UIUserNotificationActivationModeBackground
}
