/*
 * A Unity IAP ProductDefinition built from a product's IDs and type, in the form
 * StoreProduct.AllDefinitions returns.
 */
using UnityEngine.Purchasing;

namespace TelraTia.UnityIAP.Products
{
	public class StoreProductDefinition : ProductDefinition
	{
		public StoreProductDefinition(string id, string storeSpecificId, ProductType type) : base(id, storeSpecificId, type)
		{
		}
	}
}
