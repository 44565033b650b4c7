/*
 * Reports whether the user has bought any product by asking the store controller's singleton
 * instance.
 */
namespace TelraTia.InAppStoreModule
{
	public static class StoreUtility
	{
		#region Methods

		public static bool IsAnyProductPurchased()
		{
			return InAppStoreController.Instance.HasUserPurchasedProducts();
		}
		#endregion // Methods
	}
}
