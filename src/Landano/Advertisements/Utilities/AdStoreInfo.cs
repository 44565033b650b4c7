using TelraTia.UnityIAP;

namespace Landano.Advertisements.Utilities
{
	/// <summary>
	/// Static class for accessing paywall information.
	/// </summary>
	public static class AdStoreInfo
	{
		/// <summary>
		/// Is the user a paid user.
		/// </summary>
		public static bool IsPaidUser()
		{
			// Any purchased product counts, not only one that removes ads.
			return StoreUtility.IsAnyProductPurchased();
		}
	}
}
