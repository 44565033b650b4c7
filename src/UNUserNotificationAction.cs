public enum UNUserNotificationAction
{
	/// <summary>
	/// Three action options with implicit sequential values 0, 1 and 2.
	/// </summary>
	UNNotificationActionOptionAuthenticationRequired,
	UNNotificationActionOptionDestructive,
	UNNotificationActionOptionForeground
}
