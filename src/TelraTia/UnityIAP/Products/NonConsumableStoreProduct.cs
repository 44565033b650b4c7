using UnityEngine.Purchasing;

namespace TelraTia.UnityIAP.Products
{
	/// <summary>
	/// Owned for good once bought: the store's receipt or a saved purchase shows it.
	/// </summary>
	public class NonConsumableStoreProduct : StoreProduct
	{
		public NonConsumableStoreProduct(StoreProductConfiguration config) : base(config)
		{
		}

		public NonConsumableStoreProduct(Product product) : base(product)
		{
		}

		public override eType Type
		{
			get { return eType.NonConsumable; }
		}

		public override bool IsPurchased
		{
			get { return Receipt != null || PurchaseCount > 0 || base.IsPurchased; }
		}
	}
}
