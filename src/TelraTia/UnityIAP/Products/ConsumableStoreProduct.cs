using UnityEngine.Purchasing;

namespace TelraTia.UnityIAP.Products
{
	/// <summary>
	/// Used up when bought: only PurchaseCount keeps track of it.
	/// </summary>
	public class ConsumableStoreProduct : StoreProduct
	{
		public ConsumableStoreProduct(StoreProductConfiguration config) : base(config)
		{
		}

		public ConsumableStoreProduct(Product product) : base(product)
		{
		}

		public override eType Type
		{
			get { return eType.Consumable; }
		}
	}
}
