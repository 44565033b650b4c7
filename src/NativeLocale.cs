/// <summary>
/// The locale that the device reports.
/// </summary>
public static class NativeLocale
{
	/// <summary>
	/// The region of the hardware locale, e.g. "US" for "en_US"; empty when it names none.
	/// </summary>
	public static string GetCountryCode()
	{
		string[] parts = HardwareManager.Instance.HardwareLocale.Split('_');
		return parts.Length > 1 ? parts[1] : string.Empty;
	}
}
