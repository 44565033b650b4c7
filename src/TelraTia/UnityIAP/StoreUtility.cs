/*
 * Forwards the any-product-purchased check to the StoreUtility of the in-app store module.
 */
namespace TelraTia.UnityIAP
{
	public static class StoreUtility
	{
		public static bool IsAnyProductPurchased()
		{
			return TelraTia.InAppStoreModule.StoreUtility.IsAnyProductPurchased();
		}
	}
}
