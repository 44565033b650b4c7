/*
 * Keeps the list of store products built from product configurations, and keeps them matched to
 * the Unity IAP controller's products and to the current locale, pricing, segmentation group and
 * standardized prices. The constructor subscribes to locale and configuration changes, loads the
 * configurations and computes the segmentation group. Initialize supplies the controller, and
 * Populate rebuilds the product list and its parent/child links. UpdateStoreProducts reapplies the
 * shared settings and attaches the controller's products, and it runs again on every locale or
 * configuration change. Dispose removes the subscriptions.
 */
using TelraTia.Configurations;
using TelraTia.UnityIAP.Analytics;
using TelraTia.UnityIAP.Debugging;
using TelraTia.UnityIAP.Localization;
using TelraTia.UnityIAP.Security;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace TelraTia.UnityIAP.Products
{
	//----------------------------------------------------------------------
	internal class StoreInventory : IDisposable
	{
		////////////////////////////////////////////////////////////////////////
		#region Variables
		private readonly List<StoreProduct> m_Products = new List<StoreProduct>();

		private readonly ProductPricesConfiguration m_PricingConfiguration;

		//Standardized Price Configuration
		private readonly StandardizedPriceConfiguration m_StandardizedPriceConfiguration;

		private readonly UserSegmentationConfiguration m_SegmentationConfiguration;

		/// <summary>
		/// Optional; when it is unset, CreateReceipt returns null and every product's Receipt stays
		/// null.
		/// </summary>
		private Func<Product, IStoreProductReceipt> m_ReceiptGenerator;

		private StoreLocale m_Locale;

		private IStoreController m_UnityStoreController;

		/// <summary>
		/// The lower-cased group ID chosen for the locale's currency code, or empty when there is
		/// no locale or segmentation configuration.
		/// </summary>
		private string m_SegmentationGroupID;
		#endregion

		////////////////////////////////////////////////////////////////////////
		#region Events
		private event Action m_PurchaseRestoreSimulated;

		private event Action m_StoreProductsUpdated;

		private event Action m_LocaleChanged;

		public event Action PurchaseRestoreSimulated
		{
			add { m_PurchaseRestoreSimulated += value; }
			remove { m_PurchaseRestoreSimulated -= value; }
		}

		public event Action StoreProductsUpdated
		{
			add { m_StoreProductsUpdated += value; }
			remove { m_StoreProductsUpdated -= value; }
		}

		public event Action LocaleChanged
		{
			add { m_LocaleChanged += value; }
			remove { m_LocaleChanged -= value; }
		}
		#endregion

		////////////////////////////////////////////////////////////////////////
		#region Properties
		public Func<Product, IStoreProductReceipt> ReceiptGenerator
		{
			get { return m_ReceiptGenerator; }
			set { m_ReceiptGenerator = value; }
		}

		public IList<StoreProduct> Products
		{
			// The wrapper blocks callers from changing the list but still shows later Populate
			// changes, because it wraps the same list object.
			get { return m_Products.AsReadOnly(); }
		}

		public HashSet<ProductDefinition> ProductDefinitions
		{
			// A new set is built on each access by walking every product's definitions, so cache
			// the result if it is read often.
			get { return GetAllProductDefinitions(this.Products); }
		}
		#endregion

		////////////////////////////////////////////////////////////////////////
		#region Class Methods
		public StoreInventory()
		{
			m_Locale = StoreLocalization.Locale;
			// This is a static event, so it keeps this instance alive until Dispose removes the
			// handler.
			StoreLocalization.LocaleChanged += OnLocaleChanged;

			m_PricingConfiguration = DynamicConfiguration.Create<ProductPricesConfiguration>();

			// The handler is attached before Load, so if Load raises Updated, the inventory reacts
			// to it.
			m_PricingConfiguration.Updated += OnPricingConfigurationUpdated;

			m_PricingConfiguration.Load();

			m_SegmentationConfiguration = DynamicConfiguration.Create<UserSegmentationConfiguration>();

			m_SegmentationConfiguration.Updated += OnSegmentationConfigurationUpdated;

			m_SegmentationConfiguration.Load();

			m_StandardizedPriceConfiguration = DynamicConfiguration.Create<StandardizedPriceConfiguration>();

			// No Updated handler is attached here, so products see changes to this configuration
			// only on the next UpdateStoreProducts.
			m_StandardizedPriceConfiguration.Load();

			// Runs after the segmentation configuration has loaded, using the locale read at the
			// start.
			RefreshUserSegmentationData();

		}

		public void Dispose()
		{
			StoreLocalization.LocaleChanged -= OnLocaleChanged;

			if (m_PricingConfiguration != null)
			{
				m_PricingConfiguration.Updated -= OnPricingConfigurationUpdated;
			}

			if (m_SegmentationConfiguration != null)
			{
				m_SegmentationConfiguration.Updated -= OnSegmentationConfigurationUpdated;
			}
		}

		public Product GetProduct(string id)
		{
			Product product = null;

			// Returns null until Initialize has supplied a controller.
			if (m_UnityStoreController != null)
			{
				ProductCollection productCollection = m_UnityStoreController.products;

				if (productCollection != null)
				{
					product = productCollection.WithID(id);
				}
			}

			return product;
		}

		public StoreProduct GetStoreProduct(Product product)
		{
			StoreProduct storeProduct = null;

			if (product != null && product.definition != null)
			{
				storeProduct = GetStoreProduct(product.definition.id);
			}

			return storeProduct;
		}

		public StoreProduct GetStoreProduct(string id)
		{
			StoreProduct storeProduct = null;

			if (m_Products != null)
			{
				// The loop does not stop at a match, so if several products match the ID, either
				// as their own ID or as a variant, the last one in the list is returned.
				for (int i = 0; i < m_Products.Count; ++i)
				{
					StoreProduct product = m_Products[i];

					if (product != null)
					{
						if (product.ID == id ||
							product.HasVariant(id))
						{
							storeProduct = product;
						}
					}
				}
			}

			return storeProduct;
		}

		/// <summary>
		/// Until this is called, UpdateStoreProducts only raises StoreProductsUpdated and attaches
		/// nothing.
		/// </summary>
		public void Initialize(IStoreController controller)
		{
			m_UnityStoreController = controller;
		}

		public void Populate(IList<StoreProductConfiguration> configs)
		{
			// The order matters: LinkProducts finds parents through GetStoreProduct, so the
			// products must be registered first, and controller products are attached last.
			ClearProducts();
			RegisterProducts(configs);
			LinkProducts(configs);
			UpdateStoreProducts();
		}

		//Simulated in Editor only.
		public void SimulateRestorePurchases()
		{
			// In this build it only logs an exception and never raises PurchaseRestoreSimulated.
			Log.Exception("StoreInventory.SimulateRestorePurchases() invoked in non-editor context.");
		}

		public void UpdateStoreProducts()
		{
			ProductCollection products = null;

			if (m_UnityStoreController != null)
			{
				products = m_UnityStoreController.products;
			}

			if (m_Products != null &&
				products != null)
			{
				for (int i = 0; i < m_Products.Count; ++i)
				{
					StoreProduct storeProduct = m_Products[i];

					if (storeProduct != null)
					{
						// Variants are rebuilt from scratch on each pass, so repeated updates do
						// not pile up duplicates.
						storeProduct.ClearVariants();
						storeProduct.Locale = m_Locale;
						storeProduct.PricingConfiguration = m_PricingConfiguration;
						storeProduct.SegmentationGroupID = m_SegmentationGroupID;
						storeProduct.StandardizedPriceConfig = m_StandardizedPriceConfiguration;

						// Each controller product is compared with each store product. An exact
						// store-specific ID match becomes the product itself; an ID the product
						// lists as a variant gets a new StoreProduct wrapper added as a variant.
						foreach (Product product in products.all)
						{
							ProductDefinition productDefinition = product.definition;

							if (productDefinition.storeSpecificId == storeProduct.StoreSpecificID)
							{
								storeProduct.Receipt = CreateReceipt(product);

								storeProduct.SetProduct(product);
							}
							else if (storeProduct.HasVariant(productDefinition.storeSpecificId))
							{
								StoreProduct variant = ToStoreProduct(product);

								variant.Receipt = CreateReceipt(product);

								storeProduct.AddVariant(variant);
							}
						}
					}
				}
			}

			// Raised even when there is no controller yet, so listeners may see products with no
			// controller data attached.
			if (m_StoreProductsUpdated != null)
			{
				m_StoreProductsUpdated();
			}
		}

		private static HashSet<ProductDefinition> GetAllProductDefinitions(IList<StoreProduct> products)
		{
			HashSet<ProductDefinition> productDefinitions = new HashSet<ProductDefinition>();

			if (products != null)
			{
				for (int i = 0; i < products.Count; ++i)
				{
					StoreProduct product = products[i];

					if (product != null)
					{
						ICollection<StoreProductDefinition> storeProductDefinitions = product.AllDefinitions;

						foreach (StoreProductDefinition storeProductDefinition in storeProductDefinitions)
						{
							if (storeProductDefinition != null)
							{
								// Duplicates across products collapse according to the set's
								// equality for ProductDefinition.
								productDefinitions.Add(storeProductDefinition);
							}
						}
					}
				}
			}

			return productDefinitions;
		}

		private static StoreProduct ToStoreProduct(StoreProductConfiguration config)
		{
			StoreProduct product = null;

			if (config != null)
			{
				// A type outside these three cases leaves null, which RegisterProducts skips.
				switch (config.Type)
				{
					case StoreProduct.eType.Consumable:
						product = new ConsumableStoreProduct(config);
						break;
					case StoreProduct.eType.NonConsumable:
						product = new NonConsumableStoreProduct(config);
						break;
					case StoreProduct.eType.Subscription:
						product = new SubscriptionStoreProduct(config);
						break;
				}
			}

			return product;
		}

		private static StoreProduct ToStoreProduct(Product product)
		{
			StoreProduct storeProduct = null;

			if (product != null)
			{
				ProductDefinition productDefinition = product.definition;

				if (productDefinition != null)
				{
					switch (productDefinition.type)
					{
						case ProductType.Consumable:
							storeProduct = new ConsumableStoreProduct(product);
							break;
						case ProductType.NonConsumable:
							storeProduct = new NonConsumableStoreProduct(product);
							break;
						case ProductType.Subscription:
							storeProduct = new SubscriptionStoreProduct(product);
							break;
					}
				}
			}

			return storeProduct;
		}

		private void ClearProducts()
		{
			if (m_Products != null)
			{
				m_Products.Clear();
			}
		}

		private IStoreProductReceipt CreateReceipt(Product product)
		{
			IStoreProductReceipt receipt = null;

			if (m_ReceiptGenerator != null &&
				product != null)
			{
				receipt = m_ReceiptGenerator(product);
			}

			return receipt;
		}

		private string GetSegmentationGroupID(StoreLocale locale)
		{
			string groupID = string.Empty;

			if (m_SegmentationConfiguration != null &&
				locale != null)
			{
				string currencyCode = locale.CurrencyCode;
				groupID = m_SegmentationConfiguration.GetGroupID(currencyCode);
			}

			return groupID;
		}

		private void LinkProducts(IList<StoreProductConfiguration> configs)
		{
			if (configs != null)
			{
				for (int i = 0; i < configs.Count; ++i)
				{
					StoreProductConfiguration config = configs[i];

					if (config != null)
					{
						// The parent is found by its own ID or by a variant ID.
						StoreProduct product = GetStoreProduct(config.ProductID);

						if (m_Products != null &&
							product != null)
						{
							for (int j = 0; j < m_Products.Count; ++j)
							{
								StoreProduct childProduct = m_Products[j];

								// For example, if config A lists ["B"], then B joins
								// A.ChildProducts and A joins B.ParentProducts. Links exist only
								// between products of the current Populate, since ClearProducts
								// discards the old objects.
								IList<string> productsToUnlock = config.ProductsToUnlock;

								if (childProduct != null &&
									productsToUnlock != null &&
									productsToUnlock.Contains(childProduct.ID))
								{
									if (product.ChildProducts != null)
									{
										product.ChildProducts.Add(childProduct);
									}

									if (childProduct.ParentProducts != null)
									{
										childProduct.ParentProducts.Add(product);
									}
								}
							}
						}
					}
				}
			}
		}

		private void OnLocaleChanged(StoreLocale locale)
		{
			Log.Info("Native store locale changed.");

			m_Locale = locale;
			// The group ID is refreshed before listeners run and before UpdateStoreProducts hands
			// it to every product.
			RefreshUserSegmentationData();

			if (m_LocaleChanged != null)
			{
				m_LocaleChanged();
			}

			UpdateStoreProducts();
		}

		private void OnPricingConfigurationUpdated(DynamicConfiguration config)
		{
			Log.Info("Pricing configuration updated from DataServerClient.");

			UpdateStoreProducts();
		}

		private void OnSegmentationConfigurationUpdated(DynamicConfiguration config)
		{
			Log.Info("User segmentation configuration updated from DataServerClient.");

			RefreshUserSegmentationData();
			UpdateStoreProducts();
		}

		private void RefreshUserSegmentationData()
		{
			m_SegmentationGroupID = GetSegmentationGroupID(m_Locale);

			if (!string.IsNullOrEmpty(m_SegmentationGroupID))
			{
				// The ID is lower-cased, so for example "GroupA" is stored as "groupa".
				m_SegmentationGroupID = m_SegmentationGroupID.ToLower();
			}

			Log.Info("User segmentation information refreshed. Group ID: \"{0}\"", m_SegmentationGroupID);
		}

		private void RegisterProducts(IList<StoreProductConfiguration> configs)
		{
			if (configs != null)
			{
				for (int i = 0; i < configs.Count; ++i)
				{
					StoreProductConfiguration config = configs[i];

					if (config != null)
					{
						StoreProduct product = ToStoreProduct(config);

						if (m_Products != null &&
							product != null)
						{
							// These are the same settings UpdateStoreProducts reapplies, so
							// products carry them even before a controller exists.
							product.Locale = m_Locale;
							product.PricingConfiguration = m_PricingConfiguration;
							product.SegmentationGroupID = m_SegmentationGroupID;
							product.StandardizedPriceConfig = m_StandardizedPriceConfiguration;

							m_Products.Add(product);
							Log.Info("Registered Product: {0}", product.StoreSpecificID);
						}
					}
				}
			}
		}
		#endregion
	}
}
