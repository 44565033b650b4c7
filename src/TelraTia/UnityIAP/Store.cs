/*
 * Runs the Unity IAP store as a singleton component. Initialize builds the inventory from one
 * configuration per pack, registers every product definition with Unity IAP, and starts it.
 * OnInitialized then keeps the controller, updates the products, and raises
 * PurchaseRestoreSucceeded with the IDs of products that already hold a receipt. Purchase goes
 * ahead only when the controller and the product's IAP Product exist. ProcessPurchase records the
 * receipt, counts the purchase, logs analytics and raises PurchaseSucceeded.
 */
using System;
using System.Collections.Generic;
using TelraTia.PackDefinitionModule;
using TelraTia.UnityIAP.Analytics;
using TelraTia.UnityIAP.Debugging;
using TelraTia.UnityIAP.Products;
using TelraTia.UnityIAP.Security;
using UnityEngine.Purchasing;

namespace TelraTia.UnityIAP
{
	/// <summary>
	/// The store: one non-consumable product per pack of the pack definition, bought through Unity IAP.
	/// A product is purchased once the billing gives it a receipt or a purchase of it succeeds.
	/// </summary>
	public class Store : SingletonComponent<Store>, IStoreListener
	{
		private StoreInventory m_Inventory;

		private IStoreController m_Controller;

		public static event Action<StoreProduct> PurchaseSucceeded;

		public static event Action<List<string>> PurchaseRestoreSucceeded;

		public IList<StoreProduct> Products
		{
			get { return m_Inventory.Products; }
		}

		protected override void Initialize()
		{
			m_Inventory = new StoreInventory();
			m_Inventory.ReceiptGenerator = CreateReceipt;
			m_Inventory.Populate(GetProductConfigurations());

			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			builder.AddProducts(m_Inventory.ProductDefinitions);
			UnityPurchasing.Initialize(this, builder);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (m_Inventory != null)
			{
				m_Inventory.Dispose();
			}
		}

		public StoreProduct GetProduct(string id)
		{
			return m_Inventory.GetStoreProduct(id);
		}

		public void Purchase(string id)
		{
			StoreProduct product = GetProduct(id);

			// Before OnInitialized the controller is null, and a product whose IAP Product was
			// never set cannot be bought. In both cases the call only logs an error.
			if (m_Controller == null || product == null || product.Product == null)
			{
				Log.Error("Cannot purchase \"" + id + "\": the store is not initialized or has no such product.");
				return;
			}

			Log.Info("Purchasing {0}", product.ID);
			m_Controller.InitiatePurchase(product.Product);
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			m_Controller = controller;
			m_Inventory.Initialize(controller);
			m_Inventory.UpdateStoreProducts();

			List<string> restoredIDs = new List<string>();
			foreach (StoreProduct product in m_Inventory.Products)
			{
				if (product.Receipt != null)
				{
					restoredIDs.Add(product.ID);
				}
			}

			// Listeners hear about restored purchases only when at least one product has a
			// receipt.
			if (restoredIDs.Count > 0 && PurchaseRestoreSucceeded != null)
			{
				PurchaseRestoreSucceeded(restoredIDs);
			}
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Log.Error("Store initialization failed: " + error);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			StoreProduct product = m_Inventory.GetStoreProduct(e.purchasedProduct);

			if (product != null)
			{
				product.Receipt = CreateReceipt(e.purchasedProduct);
				// For example, a first purchase raises a saved count of 0 to 1. The receipt is set
				// first, so analytics and listeners both see it.
				product.PurchaseCount += 1;
				Log.Info("Purchase succeeded: {0}", product.ID);

				StoreAnalytics.LogPurchase(product);

				if (PurchaseSucceeded != null)
				{
					PurchaseSucceeded(product);
				}
			}

			// Complete is returned in every case, telling Unity IAP that the transaction needs no
			// further processing.
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			Log.Info("Purchase of {0} failed: {1}", product.definition.id, failureReason);
		}

		private static IStoreProductReceipt CreateReceipt(Product product)
		{
			// A product without a receipt gets null, which leaves receipt-based ownership unset.
			return product.hasReceipt ? new StoreProductReceipt(product.receipt) : null;
		}

		private static List<StoreProductConfiguration> GetProductConfigurations()
		{
			List<StoreProductConfiguration> configs = new List<StoreProductConfiguration>();

			foreach (Pack pack in Singleton<PackDefinition>.Instance.Packs)
			{
				// A bundle unlocks the other packs that it holds.
				List<string> productsToUnlock = pack.Items.FindAll(item => item != pack.Name);
				configs.Add(new StoreProductConfiguration(pack.Name, StoreProduct.eType.NonConsumable, productsToUnlock));
			}

			return configs;
		}
	}
}
