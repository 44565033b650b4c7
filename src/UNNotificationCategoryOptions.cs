public enum UNNotificationCategoryOptions
{
	/// <summary>
	/// Three category options with implicit sequential values 0, 1 and 2.
	/// </summary>
	UNNotificationCategoryOptionNone,
	UNNotificationCategoryOptionCustomDismissAction,
	UNNotificationCategoryOptionAllowInCarPlay
}
