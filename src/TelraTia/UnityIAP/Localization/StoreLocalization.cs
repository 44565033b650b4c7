using System;

namespace TelraTia.UnityIAP.Localization
{
	/// <summary>
	/// The locale that the native store reports; null until it reports one.
	/// </summary>
	public static class StoreLocalization
	{
		public static event Action<StoreLocale> LocaleChanged;

		public static StoreLocale Locale { get; private set; }
	}
}
