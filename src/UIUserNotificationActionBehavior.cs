public enum UIUserNotificationActionBehavior
{
	/// <summary>
	/// Two action behaviors with implicit values: default is 0 and text input is 1.
	/// </summary>
	UIUserNotificationActionBehaviorDefault,
	UIUserNotificationActionBehaviorTextInput
}
