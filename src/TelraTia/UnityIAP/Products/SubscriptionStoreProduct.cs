using UnityEngine.Purchasing;

namespace TelraTia.UnityIAP.Products
{
	/// <summary>
	/// Owned while the store holds a receipt for it.
	/// </summary>
	public class SubscriptionStoreProduct : StoreProduct
	{
		public SubscriptionStoreProduct(StoreProductConfiguration config) : base(config)
		{
		}

		public SubscriptionStoreProduct(Product product) : base(product)
		{
		}

		public override eType Type
		{
			get { return eType.Subscription; }
		}

		public override bool IsPurchased
		{
			get { return Receipt != null || base.IsPurchased; }
		}
	}
}
