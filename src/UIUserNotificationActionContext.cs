public enum UIUserNotificationActionContext
{
	/// <summary>
	/// Two action contexts with implicit values: default is 0 and minimal is 1.
	/// </summary>
	UIUserNotificationActionContextDefault,
	UIUserNotificationActionContextMinimal
}
