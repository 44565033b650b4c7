/*
 * Re-raises the Store's static purchase events as product-ID events. It also answers whether every
 * pack is unlocked and whether anything still locked is on sale.
 */
using System;
using System.Collections.Generic;
using TelraTia.PackDefinitionModule;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;

namespace TelraTia.StoreFront
{
	/// <summary>
	/// What the store front buttons ask of the store: purchases and restores by product ID, and whether
	/// anything is left to buy or on sale.
	/// </summary>
	public class StoreFrontUnityIAPUtility : Singleton<StoreFrontUnityIAPUtility>
	{
		public event Action<string> PurchaseSucceeded;

		public event Action<List<string>> PurchaseRestoreSucceeded;

		protected override void Initialize()
		{
			Store.PurchaseSucceeded += OnPurchaseSucceeded;
			Store.PurchaseRestoreSucceeded += OnPurchaseRestoreSucceeded;
		}

		public bool AreAllProductsUnlocked()
		{
			// Returns true when there are no packs; a single locked pack is enough for false.
			foreach (Pack pack in Singleton<PackDefinition>.Instance.Packs)
			{
				if (!LockableItem.IsPackUnlocked(pack.Name))
				{
					return false;
				}
			}

			return true;
		}

		public bool IsAnyProductOnSale()
		{
			foreach (string productID in InAppStore.Instance.StoreProducts.Keys)
			{
				// A product counts only while it is still locked and on sale.
				if (!InAppStore.Instance.IsProductUnlocked(productID) && InAppStore.Instance.IsOnSale(productID))
				{
					return true;
				}
			}

			return false;
		}

		private void OnPurchaseSucceeded(StoreProduct product)
		{
			// Raised only when someone is subscribed. The product is passed on by its ID alone.
			if (PurchaseSucceeded != null)
			{
				PurchaseSucceeded(product.ID);
			}
		}

		private void OnPurchaseRestoreSucceeded(List<string> productIDs)
		{
			if (PurchaseRestoreSucceeded != null)
			{
				PurchaseRestoreSucceeded(productIDs);
			}
		}
	}
}
