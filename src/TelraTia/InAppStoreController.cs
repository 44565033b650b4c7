/*
 * Forwards pack purchases to the Store component singleton. HasUserPurchasedProducts stops at the
 * first purchased product and returns false for an empty product list.
 */
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;

namespace TelraTia
{
	/// <summary>
	/// Buys packs through the store.
	/// </summary>
	public class InAppStoreController : Singleton<InAppStoreController>
	{
		public void BuyPack(string packName)
		{
			SingletonComponent<Store>.Instance.Purchase(packName);
		}

		public bool HasUserPurchasedProducts()
		{
			foreach (StoreProduct product in SingletonComponent<Store>.Instance.Products)
			{
				if (product.IsPurchased)
				{
					return true;
				}
			}

			return false;
		}
	}
}
